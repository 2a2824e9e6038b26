/*
 * Drives stage three. The fish view is watched until the fish animation ends, which frees the key
 * ring. Giving the key ring to the mob earns a towel, and washing the towel at the hose makes
 * towel2, which wipes the board. Solving the code lock (InputSt03) opens the bucket for the
 * balloon. Talking to the boy yields a toothpick, and the balloon plus the toothpick make a ball.
 * The ball knocks down the mask, which leads to the clear. Several rewards are deferred: handlers
 * set flags and BackBtnAction hands out the item when the dialogue is closed.
 */
using System.Collections;
using UnityEngine;

public class Manager03 : GameManager
{

    public GameObject mobobj;
    public GameObject boarddirt;
    public GameObject manobj;

    public GameObject up_itemkeyring;
    public GameObject up_hoseon;
    public GameObject up_hoseoff;
    public GameObject up_buckettop;
    public GameObject up_itemballoon;
    public GameObject up_collec02;

    public TweenAlpha dirt;
    public TweenPosition clearmask;
    public Animator superballanima;
    public Animator fishanima;

    bool isfishout;
    bool ishoseon;
    bool isclear;
    bool iswaterup;
    bool iskeyringget;
    bool iskeyget;
    bool iscolle02;
    bool ishoseupst03;
    bool iskeygive;
    bool ismantalk;
    bool ispickget;
    bool istowelget;
    bool ismobtalk;
    bool ismaskget;
    bool isbuckopen;
    bool istenkey;
    bool isballoonget;


    protected override IEnumerator Start()
    {
        // Same start sequence as the other stages: base setup, then the tools, a short pause, the
        // opening text and the audio.
        yield return StartCoroutine(base.Start());

        ui.tool.action.obj.SetActive(true);
        ui.tool.move.obj.SetActive(true);

        yield return new WaitForSeconds(0.01f);

        UpscreenShow("Up_Text", "upscreen");
        TextShow("ステージ03セリフ", 0);
        AudioController.PlayMusic("bgm");
        AudioController.Play("bgm_insects");
    }


    protected override void StageUpdate()
    {
        
    }

    protected override void Gimmic(Transform obj3d = null, Transform obj2d = null)
    {
        base.Gimmic(obj3d, obj2d);
        string _3d = string.Empty;
        string _2d = string.Empty;
        if (obj3d != null)
        {
            _3d = obj3d.name;
        }
        if (obj2d != null)
        {
            _2d = obj2d.name;
            UnityEngine.Debug.Log(_2d);
        }

    }

    public override void LocationEvent(int screen_num)
    {
        base.LocationEvent(screen_num);
        switch (screen_num)
        {
            // Once the towel has been obtained, the mob is hidden each time screen 1 is entered.
            case 1:
                if (istowelget)
                {
                    mobobj.SetActive(false);
                }
                break;
            case 2:
                break;
        }
    }

    public override void BackBtnAction()
    {
        base.BackBtnAction();

        // iswaterup marks the fish view as open. Leaving it resets the fish animation to wait. If
        // the key ring was taken, the collectible is revealed, but only when it has not been
        // picked up this session and its PlayerPrefs key is absent.
        if (iswaterup)
        {
            iswaterup = false;
            fishanima.Play("wait");
            if (iskeyget && !iscolle02 && !UnityEngine.PlayerPrefs.HasKey("男面02"))
            {
                up_collec02.SetActive(true);
            }
        }

        // Checked after the base back step. If the up screen still includes Up_FishArea, the flag
        // is set again so a later back press runs the reset.
        if (up_screen.now_up.Contains("Up_FishArea"))
        {
            iswaterup = true;
        }

        // The towel for the key ring is given when the thank-you text is closed. Clearing
        // iskeygive makes this fire once, and istowelget hides the mob on screen 1.
        if (iskeygive)
        {
            ItemGet("item_towel1", true, true);
            UpscreenShow("item_towel1", "upscreen");
            TextShow("アイテムゲット時St03", 0);
            iskeygive = false;
            istowelget = true;
        }

        // The toothpick is given on the first back press after talking to the boy, and ispickget
        // stops any repeat.
        if (!ispickget && ismantalk)
        {
            ItemGet("item_toothpick", true, true);
            UpscreenShow("item_toothpick", "upscreen");
            TextShow("アイテムゲット時St03", 2);
            ispickget = true;
        }
        // The ending takes two back presses, as in stage two. The first back press after the mask
        // shows text 47, and the next one starts StageClear.
        if (ismaskget && !isclear)
        {
            UpscreenShow("Up_Text", "upscreen");
            TextShow("ステージ03セリフ", 47);
            isclear = true;
        }
        else if (isclear)
        {
            StartCoroutine(StageClear());
        }
        // The water sound stops when the hose view is left. If the view is still open with the
        // water on, the sound is played again.
        if (ishoseupst03 && !up_screen.now_up.Contains("Up_Hose"))
        {
            ishoseupst03 = false;
            AudioController.Stop("water");
        }
        else if (ishoseupst03 && ishoseon)
        {
            AudioController.Play("water");
        }
    }
    //お魚
    public void OnFishWaterSt03()
    {
        // Each visit resets isfishout, so the key ring and the collectible stay locked until
        // FishAnimaFinish runs again.
        iswaterup = true;
        isfishout = false;
        UpscreenShow("Up_FishArea", "upscreen",true);
        StartCoroutine(IFishStart());
    }
    IEnumerator IFishStart()
    {
        yield return new WaitForSeconds(0.8f);
        // If back was pressed within the 0.8 s, iswaterup is false and the fish does not start
        // moving.
        if (iswaterup)
        {
            fishanima.Play("move");
        }
    }
    public void FishAnimaFinish()
    {
        isfishout = true;
    }

    //st03主人公
    public void OnBoySt03()
    {
        // Talking before the toothpick is obtained sets ismantalk, which BackBtnAction turns into
        // the toothpick.
        if (!ispickget)
        {
            UpscreenShow("Up_Text", "upscreen");
            TextShow("ステージ03セリフ", 32);
            ismantalk = true;
        }
        else
        {
            UpscreenShow("Up_Text", "upscreen");
            TextShow("ステージ03セリフ", 40);
        }
    }

    //鍵輪アイテム
    public void OnItemKeyRing()
    {
        if (isfishout)
        {
            ItemGet("item_keyring", true, true);

            up_itemkeyring.SetActive(false);
            UpscreenShow("item_keyring", "upscreen");
            // Clearing iswaterup lets the next back press skip the fish reset, unless the
            // Up_FishArea check sets the flag again.
            iswaterup = false;
            iskeyget = true;
            TextShow("アイテムゲット時St03", 8);
        }

    }

    public void OnMobScr01()
    {
        if (!ismobtalk)
        {
            UpscreenShow("Up_Text", "upscreen");
            TextShow("ステージ03セリフ", 5);
            ismobtalk = true;
        }
        else if (item.item_state.Contains("item_keyring_u"))
        {
            // iskeygive defers the towel reward to the next back press.
            iskeygive = true;
            ItemUse("item_keyring");
            UpscreenShow("Up_Text", "upscreen");
            TextShow("ステージ03セリフ", 14);
        }
        else
        {
            UpscreenShow("Up_Text", "upscreen");
            if (istowelget)
            {
                TextShow("ステージ03セリフ", 54);
            }
            else
            {
                TextShow("ステージ03セリフ", 12);
            }
        }
    }
    

    //ホース
    public void OnHoseSt03()
    {
        // The hose view always opens with the water off.
        ishoseupst03 = true;
        ishoseon = false;
        up_hoseon.SetActive(false);
        up_hoseoff.SetActive(true);
        UpscreenShow("Up_Hose", "upscreen", true);
    }

    public void OnUpHoseSt03()
    {
        // The first tap turns the water on. The next tap washes towel1 when its "_u" entry is
        // held, leaving ishoseon true; otherwise it turns the water off.
        if (!ishoseon)
        {
            AudioController.Play("water");
            ishoseon = true;
            up_hoseon.SetActive(ishoseon);
            up_hoseoff.SetActive(!ishoseon);
        }
        else
        {
            if (item.item_state.Contains("item_towel1_u"))
            {
                AudioController.Stop("water");
                AudioController.Play("wash");
                ItemUse("item_towel1");
                ItemGet("item_towel2", true, false);
                UpscreenShow("item_towel2", "upscreen");
                TextShow("アイテムゲット時St03", 10);
            }
            else
            {
                AudioController.Stop("water");
                ishoseon = false;
                up_hoseon.SetActive(ishoseon);
                up_hoseoff.SetActive(!ishoseon);
            }
        }
    }
    public void OnUpFrankFrut()
    {
        UpscreenShow("Up_FrankFrutUp", "upscreen", true);
    }
    //黒板
    public void OnBoardDirt()
    {
        if (item.item_state.Contains("item_towel2_u"))
        {
            AudioController.Play("wipe");
            ItemUse("item_towel2");
            // Input and tools stay blocked for the 1.5 s while the dirt tween fades; IBoardDirt
            // restores them.
            ui.tool.top.obj.SetActive(false);
            ui.tool.action.obj.SetActive(false);
            up_screen.blocker.SetActive(true);
            dirt.PlayForward();
            StartCoroutine(IBoardDirt());
        }
    }
    IEnumerator IBoardDirt()
    {
        yield return new WaitForSeconds(1.5f);
        TextShow("ステージ03セリフ", 28);
        dirt.gameObject.SetActive(false);
        boarddirt.SetActive(false);
        ui.tool.top.obj.SetActive(true);
        ui.tool.action.obj.SetActive(true);
        up_screen.blocker.SetActive(false);
    }

    //バケツ
    public void OnbucketSt03()
    {
        // The bucket view always opens closed with the balloon hidden.
        isbuckopen = false;
        up_buckettop.SetActive(true);
        up_itemballoon.SetActive(false);
        UpscreenShow("Up_Bucket", "upscreen",true);
    }
    public void OnUpBucketTopSt03()
    {
        // Until the code is solved, tapping the lid opens the code view. After that, it toggles
        // the lid, and the balloon is shown only if it has not been taken.
        if (!istenkey)
        {
            UpscreenShow("Up_BucketTenkey", "upscreen",true);
        }
        else
        {
            if (!isbuckopen)
            {
                isbuckopen = true;
                up_buckettop.SetActive(false);
                if (!isballoonget)
                {
                    up_itemballoon.SetActive(true);
                }
            }
            else
            {
                isbuckopen = false;
                up_buckettop.SetActive(true);
                up_itemballoon.SetActive(false);
            }
        }
    }
    //テンキー
    public void TenkeyAfter()
    {
        // Called by InputSt03 when the code matches. The steps are: wait 0.8 s, back out of the
        // code view, wait 0.8 s, open the lid with the balloon showing, then wait 0.5 s and
        // restore input.
        ui.tool.top.obj.SetActive(false);
        ui.tool.action.obj.SetActive(false);
        up_screen.blocker.SetActive(true);
        StartCoroutine(ITenkeyAfter());
    }
    IEnumerator ITenkeyAfter()
    {
        yield return new WaitForSeconds(0.8f);
        UpscreenBack();
        yield return new WaitForSeconds(0.8f);
        AudioController.Play("open");
        up_buckettop.SetActive(false);

        up_itemballoon.SetActive(true);
        isbuckopen = true;
        yield return new WaitForSeconds(0.5f);
        ui.tool.top.obj.SetActive(true);
        ui.tool.action.obj.SetActive(true);
        up_screen.blocker.SetActive(false);
        // istenkey is set last, so the balloon pickup and the lid toggle only work after the whole
        // sequence has run.
        istenkey = true;
    }
    //風船
    public void OnItemBalloon()
    {
        // isballoonget makes the pickup happen once. Taking the balloon also activates manobj.
        if (istenkey && !isballoonget)
        {
            isballoonget = true;
            ItemGet("item_balloon", true, true);          
            up_itemballoon.SetActive(false);
            manobj.SetActive(true);
            UpscreenShow("item_balloon", "upscreen");

            TextShow("アイテムゲット時St03", 4);
        }
    }

    public void OnUpItemBalloon()
    {
        // Needs the toothpick's "_u" entry. Both the balloon and the toothpick are consumed to
        // give the ball.
        if (item.item_state.Contains("item_toothpick_u"))
        {
            AudioController.Play("shoot");
            ItemUse("item_balloon");
            ItemUse("item_toothpick");
            ItemGet("item_ball", true, false);
            UpscreenClose();
            UpscreenShow("item_ball", "upscreen");
            TextShow("アイテムゲット時St03", 6);
        }
    }

    //仮面
    public void OnClearMask()
    {
        if (item.item_state.Contains("item_ball_u"))
        {
            AudioController.Play("swish");
            ItemUse("item_ball");
            superballanima.gameObject.SetActive(true);
            superballanima.Play("move");
            // All three tool groups are hidden and screen.blocker is raised while the ball
            // animation plays. The mask tween starts 1.2 s later.
            ui.tool.top.obj.SetActive(false);
            ui.tool.move.obj.SetActive(false);
            ui.tool.action.obj.SetActive(false);
            screen.blocker.SetActive(true);
            StartCoroutine(IMaskFall());
        }
        else
        {
            UpscreenShow("Up_Text", "upscreen");
            TextShow("ステージ03セリフ", 43);
        }
    }

    IEnumerator IMaskFall()
    {
        yield return new WaitForSeconds(1.2f);
        clearmask.PlayForward();
    }

    public void BallAnimaFinished()
    {
        // Shows the mask and sets ismaskget, which BackBtnAction uses to start the two-step
        // ending.
        clearmask.gameObject.SetActive(false);
        UpscreenShow("Up_ClearMask", "upscreen",true);
        TextShow("ステージ03セリフ", 45);
        ismaskget = true;
    }


    //alphaコレ2
    public void OnCollection02()
    {
        // Needs the fish animation to have finished. Writing the PlayerPrefs key keeps the
        // collectible hidden on later runs through the HasKey check in BackBtnAction.
        if (isfishout)
        {
            up_collec02.SetActive(false);
            UpscreenShow("Up_Collection02", "upscreen",true);
            iscolle02 = true;
            iswaterup = false;            
            TextShow("アイテムゲット時St03", 12);
            UnityEngine.PlayerPrefs.SetString("男面02", "Get");
        }
    }

    public void OnKids()
    {
        UpscreenShow("Up_Text", "upscreen");
        TextShow("ステージ03セリフ", 30);
    }
    public void OnSpeaker()
    {
        UpscreenShow("Up_Text", "upscreen");
        TextShow("ステージ03セリフ", 52);
    }
}
