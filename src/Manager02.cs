/*
 * Drives stage two as a chain of item puzzles. The stick and candy are picked up, and the candy is
 * used to get the lever. The lever is set in the machine, which is then switched on. The candy is
 * loaded, and the stick is dragged to wind cotton candy, which is given to the girl. Private bool
 * flags record each finished step and decide what each scene callback does. The stage is cleared
 * through the back button after the gift.
 */
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using UnityEngine;

public class Manager02 : GameManager
{
    public GameObject up_itemstick;
    public GameObject up_itemcandy;
    public GameObject up_machineoff;
    public GameObject up_machineon;
    public GameObject up_candyincol;
    public GameObject up_cottonmoya;
    public List<TweenPosition> candys;
    public TweenAlpha cottongirl01;
    public TweenAlpha cottongirl02;
    public List<GameObject> candysizes;
    public SpriteRenderer candystick;

    /// <summary>
    /// One flag per candy tween, true while that candy is raised. OnUpCandyArea toggles a flag, and
    /// OnCandyAreaSt02 clears all of them.
    /// </summary>
    List<bool> candyups = new List<bool>() { false, false, false, false };
    bool isleverset;
    bool isswitch;
    bool iscandy;
    bool isclear;
    bool isgirltalk;
    bool iscottonup;
    bool iscandygive;
    bool ismaintalk;
    bool iscandytap;
    bool iswavefirst;
    bool iscotton;

    protected override IEnumerator Start()
    {
        // Waits for the base setup to finish before touching ui, then pauses briefly before
        // showing the opening text.
        yield return StartCoroutine(base.Start());

        ui.tool.action.obj.SetActive(true);
        ui.tool.move.obj.SetActive(true);

        yield return new WaitForSeconds(0.01f);

        UpscreenShow("Up_Text", "upscreen");
        TextShow("ステージ02セリフ", 0);
        AudioController.PlayMusic("bgm");
        AudioController.Play("bgm_insects");
    }


    protected override void StageUpdate()
    {
        // The stick follows the pointer only while candy is in the machine, the stick is held and
        // the cotton candy is not yet finished. The pointer is converted to world space at a z of
        // -2.
        if (iscandy && iscandytap && !iscotton)
        {
            Vector3 pos = main_camera.GetComponent<Camera>().ScreenToWorldPoint(
                new Vector3(Input.mousePosition.x, Input.mousePosition.y,-2));

            candystick.transform.position = pos;
        }
    }

    protected override void Gimmic(Transform obj3d = null, Transform obj2d = null)
    {
        base.Gimmic(obj3d, obj2d);
        string _3d = string.Empty;
        string _2d = string.Empty;
        if (obj3d!=null)
        {
            _3d = obj3d.name;
        }
        if (obj2d!=null)
        {
            _2d = obj2d.name;
            UnityEngine.Debug.Log(_2d);
        }

    }

    public override void LocationEvent(int screen_num)
    {
        base.LocationEvent(screen_num);
    }

    public override void BackBtnAction()
    {
        base.BackBtnAction();

        // The ending takes two back presses. The first back press after the gift fades the girl,
        // shows text 26 and sets isclear. The next back press starts StageClear.
        if (iscandygive && !isclear)
        {
            cottongirl01.PlayForward();
            cottongirl02.PlayForward();
            UpscreenShow("Up_text", "upscreen");
            TextShow("ステージ02セリフ", 26);
            isclear = true;
        }
        else if (isclear)
        {
            StartCoroutine(StageClear());
        }

        // iscottonup is set while the machine loop sound plays, so leaving that view stops the
        // sound.
        if (iscottonup)
        {
            iscottonup = false;
            AudioController.Stop("machine");
        }
    }

    //スキマアイテム
    public void OnItemStick()
    {
        ItemGet("item_stick", true, true);

        up_itemstick.SetActive(false);
        UpscreenShow("item_stick", "upscreen");
        TextShow("アイテムゲット時St02", 4);
    }

    public void OnCandyAreaSt02()
    {
        for (int i = 0; i < candys.Count; i++)
        {
            if (candyups[i])
            {
                // Raised candies snap back without animating, so the area always reopens with
                // every candy lowered.
                candys[i].ResetToBeginning();
                candyups[i] = false;
            }
        }

        OnAppleCandyArea();
    }

    public void OnItemCandy()
    {
        // The candy item can be taken only while candy index 1 is raised.
        if (candyups[1])
        {
            ItemGet("item_candy1", true, true);

            up_itemcandy.SetActive(false);
            UpscreenShow("item_candy1", "upscreen");
            TextShow("アイテムゲット時St02",0);
        }
    }

    public void OnUpCandyArea(int num)
    {
        if (! candyups[num])
        {
            AudioController.Play("swish");
            candyups[num] = true;
            candys[num].PlayForward();
            // The blocker is raised in both directions and is cleared by CandyTweenFinish.
            up_screen.blocker.SetActive(true);
        }
        else
        {
            candyups[num] = false;
            candys[num].PlayReverse();
            up_screen.blocker.SetActive(true);
        }
    }

    public void CandyTweenFinish()
    {
        up_screen.blocker.SetActive(false);
    }

    public void OnUpItemCandy()
    {
        AudioController.Play("ton");
        ItemUse("item_candy1");
        // candy1 is used up and replaced by candy2 plus the lever.
        ItemGet("item_candy2", false, false);
        ItemGet("item_lever", true, false);

        UpscreenClose();
        UpscreenShow("item_lever", "upscreen");

        TextShow("アイテムゲット時St02", 2);
    }
    //レバー機械
    public void OnUpCottonMachine()
    {
        // The first stage inserts the lever, but only when item_state holds the lever's "_u"
        // entry; otherwise a hint is shown. Once the lever is set, the next tap switches the
        // machine on.
        if (! isleverset)
        {
            if (item.item_state.Contains("item_lever_u"))
            {
                ItemUse("item_lever");
                up_machineoff.SetActive(true);

                isleverset = true;
            }
            else
            {
                TextShow("ステージ02セリフ", 19);
            }
        }
        else
        {
            AudioController.Play("ton");
            up_machineoff.SetActive(false);
            up_machineon.SetActive(true);
            isswitch = true;
            // The tools and the blocker stay off for the 0.8 s delay and are restored by
            // ICottonSwitch.
            ui.tool.action.obj.SetActive(false);
            ui.tool.top.obj.SetActive(false);
            up_screen.blocker.SetActive(true);

            StartCoroutine(ICottonSwitch());
        }
    }
    IEnumerator ICottonSwitch()
    {
        yield return new WaitForSeconds(0.8f);
        CottonUpChange();
        ui.tool.action.obj.SetActive(true);
        ui.tool.top.obj.SetActive(true);
        up_screen.blocker.SetActive(false);
    }

    void CottonUpChange()
    {
        UpscreenClose();
        UpscreenShow("Up_CottonMachineIn", "upscreen",true);
        AudioController.Play("machine");
        iscottonup = true;
    }

    public void OnCottonMachineSt02()
    {
        if (!isswitch)
        {
            UpscreenShow("Up_CottonSwitch", "upscreen",true);
        }
        else
        {
            // After the cotton candy is made, reopening the machine view no longer restarts the
            // machine sound.
            if (!iscotton)
            {
                iscottonup = true;
                AudioController.Play("machine");
            }
            UpscreenShow("Up_CottonMachineIn", "upscreen",true);
        }
    }

    public void OnUpCottonCandyIn()
    {
        if (item.item_state.Contains("item_candy2_u"))
        {
            AudioController.Play("ball");
            ItemUse("item_candy2");
            up_cottonmoya.SetActive(true);
            up_candyincol.SetActive(false);
            iscandy = true;
        }
        else
        {
            TextShow("ステージ02セリフ", 21);
        }
    }

    public void OnMachineStick()
    {
        // The stick can be grabbed only when candy is loaded, the cotton candy is unfinished and
        // the stick's "_u" entry is in item_state.
        if (iscandy&&!iscotton && item.item_state.Contains("item_stick_u"))
        {
            iscandytap = true;
            candystick.gameObject.SetActive(true);
        }
    }

    public void ReleaseMachineStick()
    {
        candystick.gameObject.SetActive(false);
        iscandytap = false;
    }

    /// <summary>
    /// size is a 1-based index into candysizes. Size 1 only shows the first object. Sizes 2 and 3
    /// hide the first two objects, then show their own, so size 3 shows candysizes[2].
    /// </summary>
    public void CandySizeChange(int size)
    {
        if (size == 1)
        {
            candysizes[size-1].SetActive(true);
        }
        else
        {
            candysizes[0].SetActive(false);
            candysizes[1].SetActive(false);
            candysizes[size-1].SetActive(true);

            if (size == 3)
            {
                // Clearing iscandytap stops StageUpdate from moving the stick, so the stick stays
                // where the winding finished.
                iscandytap = false;
                candystick.gameObject.SetActive(true);
                StartCoroutine(ICottonGet());
            }
        }

    }

    IEnumerator ICottonGet()
    {
        yield return new WaitForSeconds(0.8f);

        AudioController.Stop("machine");
        ItemUse("item_stick");
        ItemGet("item_cottoncandy", true,true);
        candystick.gameObject.SetActive(false);
        UpscreenShow("item_cottoncandy", "upscreen");
        up_cottonmoya.SetActive(false);
        TextShow("アイテムゲット時St02", 6);
        // iscotton blocks further stick grabs, stick dragging and machine sound restarts.
        iscotton = true;
    }
    //スクリーン03女の子

    public void OnScr03MoveSt02()
    {
        // The first talk shows text 13. After that, holding the cotton candy's "_u" entry hands it
        // over and sets iscandygive for BackBtnAction; otherwise text 17 is shown.
        if (!isgirltalk)
        {
            UpscreenShow("Up_Text", "upscreen");
            TextShow("ステージ02セリフ", 13);
            isgirltalk = true;
        }
        else if (item.item_state.Contains("item_cottoncandy_u"))
        {
            ItemUse("item_cottoncandy");
            UpscreenShow("Up_Text", "upscreen");
            TextShow("ステージ02セリフ", 23);
            iscandygive = true;
        }
        else
        {
            UpscreenShow("Up_Text", "upscreen");
            TextShow("ステージ02セリフ", 17);
        }

    }

    //sc01主人公
    public void OnMainGirlSt02()
    {
        if (!ismaintalk)
        {
            UpscreenShow("Up_Text", "upscreen");
            TextShow("ステージ02セリフ", 7);
            ismaintalk = true;
        }
        else
        {
            UpscreenShow("Up_Text", "upscreen");
            TextShow("ステージ02セリフ", 10);
        }
    }

    //風船群
    public void OnWaveSt02()
    {
        OnWave();

        // The extra text 5 appears only on the first wave.
        if (!iswavefirst)
        {
            iswavefirst = true;
            UpscreenShow("Up_Text", "upscreen");
            TextShow("ステージ02セリフ", 5);
        }
    }
}
