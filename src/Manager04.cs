/*
 * Runs the stage 04 puzzle chain: public handlers answer taps in the scene or on an up-screen and
 * set private flags, and BackBtnAction later reads those flags to grant items, swap scenery, show
 * dialogue and finally start StageClear. Washing the sand pick with the hose sets pickget, which
 * lets TakoyakiSt04 start cooking. A successful cook comes back through TakoyakiOk; giving the
 * takoyaki away yields the driver, which unlocks the plate screw and the speaker keypad, and
 * SpeakerSt04 then calls SpeakerAfter. Longer steps lock input inside a coroutine by hiding the
 * top and action tools and raising the up-screen blocker.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Manager04 : GameManager
{
	[SerializeField] public GameObject backpick;
	[SerializeField] public GameObject girlstart;
	[SerializeField] public GameObject girlpick;
	[SerializeField] public GameObject up_itemsandpick;
	[SerializeField] public GameObject up_hoseon;
	[SerializeField] public GameObject up_hoseoff;
	[SerializeField] public GameObject flagdirt;
	[SerializeField] public GameObject up_itembowl;
	[SerializeField] public GameObject up_takoyakiscrew;
	[SerializeField] public GameObject up_takoyakiplate;
	[SerializeField] public GameObject up_takopick;
	[SerializeField] public GameObject up_bucketcol;
	[SerializeField] public GameObject up_fishcol;
	[SerializeField] public GameObject up_flagdirt;

	[SerializeField] public TweenAlpha takoman;
	[SerializeField] public TweenAlpha kids;

	[SerializeField] public TakoyakiSt04 takost04;

	/// <summary>
	/// True while hose water is running; OnUpHoseSt04 toggles it and OnHoseSt04 resets it to off
	/// each time the hose view opens.
	/// </summary>
	private bool ishoseon;
	private bool isscrewout;
	private bool isplateout;
	private bool ismantakogive;
	private bool isstartgirl;
	private bool isgirlpick;
	/// <summary>
	/// Set when the hose up-screen opens; BackBtnAction uses it to stop or resume the water sound
	/// depending on whether Up_Hose is still open.
	/// </summary>
	private bool ishoseupst04;
	private bool isdriverget;
	/// <summary>
	/// Set only at the end of ITakoyakiOk, so the stall-closing block in BackBtnAction runs on the
	/// first back press after a successful cook.
	/// </summary>
	private bool istakook;
	private bool ispickgive;
	private bool isclear;
	private bool iskidstalk;
	private bool istakomantalk;
	private bool isspeaker;

	/// <summary>
	/// Public because TakoyakiSt04.OnTako refuses to start cooking until this is true, which
	/// happens only after the sand pick has been washed.
	/// </summary>
	public bool pickget;

	override protected IEnumerator Start()
	{
		// The stage-specific UI and opening dialogue run only after the base Start coroutine has
		// fully completed.
		yield return StartCoroutine(base.Start());
		ui.tool.action.obj.SetActive(true);
		ui.tool.move.obj.SetActive(true);
		yield return new WaitForSeconds(0.01f);
		UpscreenShow("Up_Text", "upscreen", false);
		TextShow("ステージ04セリフ", 0);
		AudioController.PlayMusic("bgm");
		AudioController.Play("bgm_insects");
	}

	protected override void StageUpdate()
	{

	}

	protected override void Gimmic(Transform obj3d = null, Transform obj2d = null)
	{
		base.Gimmic(obj3d, obj2d);

		string gimmic_3d = string.Empty;
		string gimmic_2d = string.Empty;

		if (obj3d != null)
		{
			gimmic_3d = obj3d.name;
		}

		if (obj2d != null)
		{
			gimmic_2d = obj2d.name;
			Debug.Log(gimmic_2d);
		}
	}

	public override void LocationEvent(int screen_num)
	{
		base.LocationEvent(screen_num);
	}

	public override void BackBtnAction()
	{
		// The blocks below are independent checks on flags set elsewhere, so one back press can
		// run several of them; each clears or sets its flag so it runs at most once.
		base.BackBtnAction();
		// たこ焼きを渡した後ドライバーゲット
		if (ismantakogive && !isdriverget)
		{
			// ismantakogive is set when the takoyaki is handed over in OnTakoyakiBoy, so the
			// driver is granted on the back press that closes that dialogue, and isdriverget stops
			// it repeating.
			ItemGet("item_driver", true, true);
			UpscreenShow("item_driver", "upscreen", false);
			TextShow("アイテムゲット時St04", 6);
			isdriverget = true;
			takoman.PlayForward();
		}
		// たこ焼き屋閉じる
		if (istakook)
		{
			UpscreenClose();
			ui.tool.move.obj.SetActive(false);
			screen.blocker.SetActive(true);
			girlstart.SetActive(false);
			girlpick.SetActive(true);
			up_bucketcol.SetActive(true);
			up_fishcol.SetActive(true);
			flagdirt.SetActive(false);
			up_flagdirt.SetActive(false);
			istakook = false;
		}
		// ピックゲットアクション
		if (ispickgive)
		{
			ispickgive = false;
			UpscreenShow("item_takoyaki", "upscreen", true);
			ui.tool.action.obj.SetActive(false);
			// ITakoPickGive waits 0.5 s before setting isgirlpick, which is what lets
			// OnUpBucketSt04 pass its check.
			StartCoroutine(ITakoPickGive());
		}
		// クリア処理
		if (isspeaker && !isclear)
		{
			kids.PlayForward();
			UpscreenShow("Up_Text", "upscreen", false);
			TextShow("ステージ04セリフ", 60);
			isclear = true;
		}
		else if (isclear)
		{
			StartCoroutine(StageClear());
		}
		// 消火ホース
		if (ishoseupst04 && !up_screen.now_up.Contains("Up_Hose"))
		{
			ishoseupst04 = false;
			AudioController.Stop("water");
		}
		else if (ishoseupst04 && ishoseon)
		{
			AudioController.Play("water");
		}
	}

	private IEnumerator ITakoPickGive()
	{
		yield return new WaitForSeconds(0.5f);
		up_takopick.SetActive(false);
		TextShow("ステージ04セリフ", 44);
		ui.tool.action.obj.SetActive(true);
		isgirlpick = true;
	}

	public void TakomanFinish()
	{
		takoman.gameObject.SetActive(false);
	}

	public void PickGirlFinish()
	{
		// Sets ispickgive, so the pick-giving step in BackBtnAction runs when this dialogue is
		// closed.
		UpscreenShow("Up_Text", "upscreen", false);
		TextShow("ステージ04セリフ", 36);
		ispickgive = true;
	}

	public void OnItemSandPick()
	{
		ItemGet("item_pick_sand", true, true);
		up_itemsandpick.SetActive(false);
		backpick.SetActive(false);
		UpscreenShow("item_pick_sand", "upscreen", false);
		TextShow("アイテムゲット時St04", 0);
	}

	public void OnHoseSt04()
	{
		ishoseupst04 = true;
		ishoseon = false;
		up_hoseon.SetActive(false);
		up_hoseoff.SetActive(true);
		UpscreenShow("Up_Hose", "upscreen", true);
	}

	/// <summary>
	/// First tap turns the water on. With water on, selecting the sand pick washes it: this sets
	/// pickget and swaps item_pick_sand for item_pick. A tap with any other selection turns the
	/// water off.
	/// </summary>
	public void OnUpHoseSt04()
	{
		if (!ishoseon)
		{
			AudioController.Play("water");
			ishoseon = true;
			up_hoseon.SetActive(ishoseon);
			up_hoseoff.SetActive(!ishoseon);
		}
		else
		{
			if (item.item_state.Contains("item_pick_sand_u"))
			{
				AudioController.Stop("water");
				AudioController.Play("wash");
				pickget = true;
				ItemUse("item_pick_sand");
				ItemGet("item_pick", true, false);
				UpscreenShow("item_pick", "upscreen", false);
				TextShow("アイテムゲット時St04", 2);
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

	public void OnItemBowl()
	{
		ItemGet("item_takoyaki_bowl", true, true);
		up_itembowl.SetActive(false);
		UpscreenShow("item_takoyaki_bowl", "upscreen", false);
		TextShow("アイテムゲット時St04", 4);
	}

	public void OnUpTakoyakiRecipe()
	{
		UpscreenShow("Up_TakoyakiRecipe", "upscreen", true);
	}

	public void OnTakoyakiAreaSt04()
	{
		up_takoyakiplate.SetActive(false);
	}

	/// <summary>
	/// Three-stage plate: using the driver removes the screw. After that, the first tap lifts the
	/// plate and later taps show its underside. Until the screw is out, every tap resets the
	/// cooking puzzle through OnInit and reopens the frame.
	/// </summary>
	public void OnUpTakoyakiPlate()
	{
		if (item.item_state.Contains("item_driver_u"))
		{
			ItemUse("item_driver");
			AudioController.Play("gata");
			up_takoyakiscrew.SetActive(false);
			isscrewout = true;
		}
		else
		{
			if (isscrewout)
			{
				if (!isplateout)
				{
					up_takoyakiplate.SetActive(false);
					isplateout = true;
				}
				else
				{
					UpscreenShow("Up_TakoyakiPlateUnder", "upscreen", true);
				}
			}
			else
			{
				takost04.OnInit();
				UpscreenShow("Up_TakoyakiFrame", "upscreen", true);
			}
		}
	}

	/// <summary>
	/// Called by TakoyakiSt04 when all four balls are picked at the right time. It consumes the
	/// pick and the bowl, then locks input for about 1.1 s while ITakoyakiOk hands over the
	/// takoyaki.
	/// </summary>
	public void TakoyakiOk()
	{
		ItemUse("item_pick");
		ItemUse("item_takoyaki_bowl");
		ui.tool.top.obj.SetActive(false);
		ui.tool.action.obj.SetActive(false);
		up_screen.blocker.SetActive(true);
		StartCoroutine(ITakoyakiOk());
	}

	private IEnumerator ITakoyakiOk()
	{
		yield return new WaitForSeconds(0.8f);
		ItemGet("item_takoyaki", true, true);
		UpscreenShow("item_takoyaki", "upscreen", false);
		TextShow("ステージ04セリフ", 33);
		takost04.OkAfter();
		yield return new WaitForSeconds(0.3f);
		ui.tool.top.obj.SetActive(true);
		ui.tool.action.obj.SetActive(true);
		up_screen.blocker.SetActive(false);
		istakook = true;
	}

	public void OnTakoyakiBoy()
	{
		// The first tap always plays the greeting. After that, holding the takoyaki gives it away
		// and sets ismantakogive; otherwise a reminder line is shown.
		if (!istakomantalk)
		{
			UpscreenShow("Up_Text", "upscreen", false);
			TextShow("ステージ04セリフ", 21);
			istakomantalk = true;
		}
		else if (item.item_state.Contains("item_takoyaki_u"))
		{
			ItemUse("item_takoyaki");
			UpscreenShow("Up_Text", "upscreen", false);
			TextShow("ステージ04セリフ", 48);
			ismantakogive = true;
		}
		else
		{
			UpscreenShow("Up_Text", "upscreen", false);
			TextShow("ステージ04セリフ", 29);
		}
	}

	public void OnSpeakerMachine()
	{
		// The keypad can be opened only after the driver has been obtained.
		if (isdriverget)
		{
			UpscreenShow("Up_SpeakerTenkey", "upscreen", true);
		}
	}

	public void OnKids()
	{
		if (!iskidstalk)
		{
			iskidstalk = true;
			UpscreenShow("Up_Text", "upscreen", false);
			TextShow("ステージ04セリフ", 12);
		}
		else
		{
			UpscreenShow("Up_Text", "upscreen", false);
			TextShow("ステージ04セリフ", 17);
		}
	}

	public void OnGirlStart()
	{
		if (!isstartgirl)
		{
			isstartgirl = true;
			UpscreenShow("Up_Text", "upscreen", false);
			TextShow("ステージ04セリフ", 3);
		}
		else
		{
			UpscreenShow("Up_Text", "upscreen", false);
			TextShow("ステージ04セリフ", 9);
		}
	}

	public void OnGirlPick()
	{
		UpscreenShow("Up_Text", "upscreen", false);
		TextShow("ステージ04セリフ", 46);
	}

	/// <summary>
	/// Called by SpeakerSt04 once the keypad code matches. ISpeakerAfter closes the keypad, hides
	/// the move tool and sets isspeaker, which arms the clear sequence in BackBtnAction.
	/// </summary>
	public void SpeakerAfter()
	{
		ui.tool.top.obj.SetActive(false);
		ui.tool.action.obj.SetActive(false);
		up_screen.blocker.SetActive(true);
		StartCoroutine(ISpeakerAfter());
	}

	private IEnumerator ISpeakerAfter()
	{
		yield return new WaitForSeconds(0.8f);
		UpscreenClose();
		ui.tool.move.obj.SetActive(false);
		yield return new WaitForSeconds(0.2f);
		AudioController.Play("speaker");
		UpscreenShow("Up_Text", "upscreen", false);
		TextShow("ステージ04セリフ", 56);
		yield return new WaitForSeconds(0.1f);
		AudioController.Play("speaker");
		isspeaker = true;
	}

	public void OnUpBucketSt04()
	{
		// The bucket up-screen stays inert until the pick has been given to the girl.
		if (isgirlpick)
		{
			OnUpBucket();
		}
	}
}
