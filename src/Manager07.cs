/*
 * Drives stage seven on top of GameManager. Tap handlers on characters and objects set counters
 * and flags and show dialogue. BackBtnAction then reads those counters when the dialogue or
 * close-up is dismissed, and advances each chain. One chain takes a code input to earn the drink
 * item, which is drunk and then opened into a glass-ball item. The ball is traded for a played-out
 * battle, followed by the clear mask and the stage clear. A separate chain counts doorbell rings
 * and, on the third, unlocks a collection item recorded in PlayerPrefs.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Manager07 : GameManager {
    public GameObject ramunegirl;
    public GameObject up_ramunewater;
    public GameObject up_ramunecap;
    public GameObject input;

    public TweenRotation bottle;
    public TweenPosition bball;
    public TweenPosition bell;

    public Animator bballanima;

    /// <summary>
    /// Step counters. The tap handlers raise them, and BackBtnAction acts on the values 1 and 2,
    /// then advances or resets them.
    /// </summary>
    private int ramunestaffcnt;
    private int ramunegirlcnt;
    private int battlercnt;
    private int bellcnt;

    private bool isramuneget;
    private bool isclear;
    private bool isramunedrink;
    private bool isinput;
    private bool isramunefirst;
    private bool iskidstalk;
    private bool ismainboy;
    private bool ismaskup;
    private bool iscolle04;
    private bool iscolleget;

    protected override IEnumerator Start()
	{
		yield return StartCoroutine(base.Start());
		ui.tool.action.obj.SetActive(true);
		ui.tool.move.obj.SetActive(true);
		yield return new WaitForSeconds(0.01f);
		UpscreenShow("Up_Text","upscreen",false);
		TextShow("ステージ07セリフ",0);
		AudioController.PlayMusic("bgm");
		AudioController.Play("bgm_insects");
    }
    protected override void StageUpdate()
    {}
    protected override void Gimmic(Transform obj3d=null,Transform obj2d=null)
	{
		base.Gimmic(obj3d,obj2d);
		
		string obj_tag3d = string.Empty;
		string obj_tag2d = string.Empty;
		if(obj3d!=null)
		{
			obj_tag3d = obj3d.name;
		}
		if(obj2d!=null)
		{
			obj_tag2d = obj2d.name;
		}
	}

    public override void LocationEvent(int screen_num)
	{
		base.LocationEvent(screen_num);
	}

    public override void TapBtnAction(string text_gimmic="")
    {
        base.TapBtnAction(text_gimmic);
    }

    /// <summary>
    /// The staff, girl and battle chains and the collection check are separate if-chains, so one
    /// dismissal can act on several of them. Within the battle chain only the first matching branch
    /// runs, so the mask, the final line and StageClear come on three separate dismissals.
    /// </summary>
    public override void BackBtnAction()
    {
        base.BackBtnAction();
        // A count of 1 means the staff's first line was just shown, so the code input opens. A
        // count of 2 means OnInputOkBtn accepted the code, so the drink is given and the count
        // moves to 3, ending this chain.
        if(ramunestaffcnt==1)
        {
            screen.blocker.SetActive(true);
            input.SetActive(true);
        }
        else
        if(ramunestaffcnt==2)
        {
            ramunestaffcnt++;
            ItemGet("item_ramune",true,true);
            isramuneget = true;
			UpscreenShow("item_ramune","upscreen",false);
			TextShow("アイテムゲット時St07",0);
        }
        // A count of 1 means the girl was just asked while holding the drink, so RamuneStart uses
        // it up and moves the count to 2. A count of 2 gives the drink back, hides the close-up
        // water and sets isramunedrink.
        if(ramunegirlcnt==1)
        {
            RamuneStart();
        }
        else
        if(ramunegirlcnt==2)
        {
            ui.tool.top.obj.SetActive(true);
            ramunegirlcnt = 0;
            ItemGet("item_ramune",true,true);
            up_ramunewater.SetActive(false);
            UpscreenShow("item_ramune","upscreen",false);
            isramunedrink = true;
        }
        if(battlercnt==1)
        {
            UpBBallBattle();
        }
        else
        if(battlercnt==2)
        {
            battlercnt = 0;
            UpscreenClose();
            UpscreenShow("Up_ClearMaskSt07","upscreen",true);
            TextShow("ステージ07セリフ",63);
            ismaskup = true;
        }
        else
        if(ismaskup && !isclear)
        {
            UpscreenShow("Up_Text","upscreen",false);
            TextShow("ステージ07セリフ",65);
            isclear = true;
        }
        else
        if(isclear)
        {
            StartCoroutine(StageClear());
        }
        //コレクション
        if(iscolle04 && !iscolleget)
        {
            UpscreenShow("Up_Collection04","upscreen",true);
            TextShow("ステージ07セリフ",72);
            iscolleget = true;
            PlayerPrefs.SetString("男面04","Get");
        }
    }

    public void OnRamuneStaff()
    {
        if(!isramuneget)
        {
            // The first talk only shows a line and sets the count to 1, so the following dismissal
            // opens the input. Later talks open it directly.
            if(!isramunefirst)
            {
                isramunefirst = true;
                ramunestaffcnt++;
                UpscreenShow("Up_Text","upscreen",false);
                TextShow("ステージ07セリフ",18);
            }
            else
            {
                screen.blocker.SetActive(true);
                input.SetActive(true);
            }
    	}
    }
    //ラムネの旗
    public void OnRamuneFlag()
    {
        UpscreenShow("Up_FlagSt07","upscreen",true);
    }

    /// <summary>
    /// RamuneInputOK and RamuneNG set the flag that OnInputOkBtn reads, so whichever ran last
    /// before the OK press decides the result.
    /// </summary>
    public void RamuneInputOK()
    {
        isinput = true;
    }

    public void RamuneNG()
    {
        isinput = false;
    }

    public void OnInputOkBtn()
    {
        //入力正解
        if(isinput)
        {
            // A count of 2 makes the next BackBtnAction hand over the drink. The failure branch
            // sets 0 instead, so the staff must be tapped again. Because isramunefirst is already
            // true, that tap reopens the input directly.
            ramunestaffcnt = 2;
            screen.blocker.SetActive(false);
            input.SetActive(false);
            UpscreenShow("Up_Text","upscreen",false);
            TextShow("ステージ07セリフ",26);
        }
        //不　正解
        else
        {
            ramunestaffcnt = 0;
            screen.blocker.SetActive(false);
            input.SetActive(false);
            UpscreenShow("Up_Text","upscreen",false);
            TextShow("ステージ07セリフ",24);
        }
    }

    public void OnMainMan()
    {
        if(isramuneget)
        {
            UpscreenShow("Up_Text","upscreen",false);
            if(!ismainboy)
            {
                ramunegirl.SetActive(true);
                ismainboy = true;
                TextShow("ステージ07セリフ",33);
            }
            else
            {
                TextShow("ステージ07セリフ",44);
            }
        }
        else
        {
            UpscreenShow("Up_Text","upscreen",false);
            TextShow("ステージ07セリフ",6);
        }
    }

    public void OnRamuneWoman()
    {
        if(!isramunedrink)
        {
            if(isramuneget)
            {
                // The top tool stays hidden until BackBtnAction's girl step 2 turns it back on.
                ui.tool.top.obj.SetActive(false);
                ramunegirlcnt++;
                UpscreenShow("Up_Text","upscreen",false);
                TextShow("ステージ07セリフ",46);
            }
            else
            {
                UpscreenShow("Up_Text","upscreen",false);
                TextShow("ステージ07セリフ",55);
            }
        }
        else
        {
            UpscreenShow("Up_Text","upscreen",false);
            TextShow("ステージ07セリフ",55);
        }
    }

    private void RamuneStart()
    {
        AudioController.Play("drink");
        ItemUse("item_ramune");
        UpscreenShow("Up_Text","upscreen",false);
        TextShow("ステージ07セリフ",50);
        ramunegirlcnt++;
    }

    public void OnUpRamune()
    {
        if(isramunedrink)
        {
            up_ramunecap.SetActive(false);
            ui.tool.top.obj.SetActive(false);
            ui.tool.action.obj.SetActive(false);
            up_screen.blocker.SetActive(true);
            StartCoroutine(IBottle());
        }
    }

    /// <summary>
    /// A timed sequence: the bottle tween, then the ball tween, then the drink is swapped for the
    /// glass-ball item. The blocker holds input off for the whole 1.8 s.
    /// </summary>
    private IEnumerator IBottle()
    {
        yield return new WaitForSeconds(0.5f);
        bottle.PlayForward();
        yield return new WaitForSeconds(0.8f);
        bball.PlayForward();
        yield return new WaitForSeconds(0.5f);
        ItemUse("item_ramune");
        ItemGet("item_glass_ball_ramune",true,true);
        RamuneChange();
        TextShow("アイテムゲット時St07",3);
        ui.tool.top.obj.SetActive(true);
        ui.tool.action.obj.SetActive(true);
        up_screen.blocker.SetActive(false);
    }

    private void RamuneChange()
    {
        UpscreenClose();
        UpscreenShow("item_glass_ball_ramune","upscreen",false);
    }

    public void OnBBallBattler()
    {
        if(!iskidstalk)
        {
            iskidstalk = true;
            UpscreenShow("Up_Text","upscreen",false);
            TextShow("ステージ07セリフ",8);
        }
        else
        if(item.item_state.Contains("item_glass_ball_ramune_u"))
        {
            ItemUse("item_glass_ball_ramune");
            UpscreenShow("Up_Text","upscreen",false);
            TextShow("ステージ07セリフ",57);
            battlercnt++;
        }
        else
        {
            UpscreenShow("Up_Text","upscreen",false);
            TextShow("ステージ07セリフ",16);
        }
    }

    private void UpBBallBattle()
    {
        UpscreenShow("Up_BattleBall","upscreen",true);
		ui.tool.top.obj.SetActive(false);
		ui.tool.action.obj.SetActive(false);
        StartCoroutine(IBBallBattle());
    }
    private IEnumerator IBBallBattle()
    {
        yield return new WaitForSeconds(0.8f);
        AudioController.Play("ball");
        bballanima.Play("move");
    }
    //animatorEvent
    public void BBallAnimaEnd()
    {
        battlercnt++;
        UpscreenClose();
        UpscreenShow("Up_Text","upscreen",false);
        TextShow("ステージ07セリフ",59);
    }

    public void OnDoor()
    {
        UpscreenShow("Up_Door","upscreen",true);
    }

    public void OnDoorBell()
    {
		ui.tool.top.obj.SetActive(false);
		ui.tool.action.obj.SetActive(false);
        up_screen.blocker.SetActive(true);
        StartCoroutine(IDoorBellAfter());
    }
    private IEnumerator IDoorBellAfter()
    {
        yield return new WaitForSeconds(0.3f);
        AudioController.Play("bell");
        bell.enabled = true;
        yield return new WaitForSeconds(2f);
        bell.enabled = false;
        ui.tool.top.obj.SetActive(true);
        ui.tool.action.obj.SetActive(true);
        up_screen.blocker.SetActive(false);
        //コレクション
        if(!PlayerPrefs.HasKey("男面04"))
        {
            bellcnt++;
            if(bellcnt==3)
            {
                iscolle04 = true;
                TextShow("ステージ07セリフ",70);
            }
        }
    }
}
