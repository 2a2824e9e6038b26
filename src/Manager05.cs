/*
 * Runs the stage 05 puzzle chain. Talking to the man and then entering screen 4 starts the drum
 * scene, and a counter hands out the cork on a later back press. The cork is loaded into the
 * shooting game in ShootSt05, whose results come back through ShootAfter or ShootMiss. A battery
 * goes into the remote, and the bracelet lights the stand. With both done, the remote car won at
 * the stall is driven under the stand to fetch the clear mask, after which BackBtnAction shows the
 * closing line and then starts StageClear. Timed steps lock input with a coroutine that hides the
 * top and action tools behind the up-screen blocker.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Manager05 : GameManager
{
	[SerializeField] public GameObject itembattery;
	[SerializeField] public GameObject manobj;
	[SerializeField] public GameObject mandrummove;
	[SerializeField] public GameObject drumman;
	[SerializeField] public GameObject up_itembattery;
	[SerializeField] public GameObject up_itemblecelet;
	[SerializeField] public GameObject up_standlight;
	[SerializeField] public GameObject up_remoconcase;
	[SerializeField] public GameObject up_batteryuse;
	[SerializeField] public GameObject up_corkshoot;
	[SerializeField] public GameObject up_standrc;
	[SerializeField] public GameObject up_clearmask;
	[SerializeField] public GameObject up_bleceobj;
	[SerializeField] public GameObject up_collec;

	[SerializeField] public ShootSt05 shoot;

	[SerializeField] public TweenPosition backrc;
	[SerializeField] public TweenRotation wheel01;
	[SerializeField] public TweenRotation wheel02;
	[SerializeField] public TweenRotation wheel03;
	[SerializeField] public TweenRotation wheel04;

	[SerializeField] public Animator prizeget;

	/// <summary>
	/// Counts progress with the man. The first talk in OnMan and each entry to screen 4 after
	/// talking raise it, and BackBtnAction grants the cork only when it is exactly 1.
	/// </summary>
	private int mancnt;
	private bool ismantalk;
	private bool isstandlight;
	private bool ismanmove;
	private bool iscorkget;
	private bool isshootok;
	private bool isremoconcase;
	private bool isbattery;
	private bool isclear;
	private bool ismaskget;
	private bool iscollecok;
	private bool iscollecget;

	override protected IEnumerator Start()
	{
		yield return StartCoroutine(base.Start());
		ui.tool.action.obj.SetActive(true);
		ui.tool.move.obj.SetActive(true);
		yield return new WaitForSeconds(0.01f);
		UpscreenShow("Up_Text", "upscreen", false);
		TextShow("ステージ05セリフ", 0);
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
		}
	}

	public override void LocationEvent(int screen_num)
	{
		base.LocationEvent(screen_num);
		// 犬男を捕まえるシーンへ遷移
		if (screen_num == 4 && ismantalk)
		{
			manobj.SetActive(false);
			mandrummove.SetActive(true);
			drumman.SetActive(true);
			mancnt++;
			ismanmove = true;
		}
	}

	public override void TapBtnAction(string text_gimmic = "")
	{
		base.TapBtnAction(text_gimmic);
	}

	public override void BackBtnAction()
	{
		base.BackBtnAction();
		// コルクゲットアクション
		if (mancnt == 1)
		{
			ItemGet("item_cork", true, true);
			UpscreenShow("item_cork", "upscreen", false);
			TextShow("アイテムゲット時St05", 0);
			iscorkget = true;
			mancnt++;
		}
		// クリアアクション
		if (ismaskget && !isclear)
		{
			UpscreenShow("Up_Text", "upscreen", false);
			TextShow("ステージ05セリフ", 38);
			isclear = true;
		}
		else if (isclear)
		{
			StartCoroutine(StageClear());
		}
	}

	public void OnBenchSt05()
	{
		if (ismanmove)
		{
			UpscreenShow("Up_Bench", "upscreen", true);
		}
	}

	public void OnItemBattery()
	{
		ItemGet("item_battery", true, true);
		itembattery.SetActive(false);
		up_itembattery.SetActive(false);
		UpscreenShow("item_battery", "upscreen", false);
		TextShow("アイテムゲット時St05", 2);
	}

	public void OnItemBlecelet()
	{
		ItemGet("item_bracelet", true, true);
		up_itemblecelet.SetActive(false);
		UpscreenShow("item_bracelet", "upscreen", false);
		TextShow("アイテムゲット時St05", 4);
	}

	public void OnMan()
	{
		if (!ismantalk)
		{
			UpscreenShow("Up_Text", "upscreen", false);
			TextShow("ステージ05セリフ", 5);
			ismantalk = true;
			mancnt++;
		}
		else
		{
			UpscreenShow("Up_Text", "upscreen", false);
			TextShow("ステージ05セリフ", 16);
		}
	}

	public void OnDrumManSt05()
	{
		UpscreenShow("Up_Text", "upscreen", false);
		TextShow("ステージ05セリフ", 18);
	}

	public void OnShootAreaSt05()
	{
		// The cork is shown in the shooting view only once it is held, but the game is reset on
		// every visit.
		if (iscorkget)
		{
			up_corkshoot.SetActive(true);
		}
		shoot.ShootInit();
		UpscreenShow("Up_Shooting", "upscreen", true);
	}

	public void ShootAfter()
	{
		ui.tool.top.obj.SetActive(false);
		ui.tool.action.obj.SetActive(false);
		up_screen.blocker.SetActive(true);
		StartCoroutine(IShootAfter());
	}

	/// <summary>
	/// Waits 0.3 s, plays the prize's fall animation for 1.5 s and then awards item_rc. If the
	/// PlayerPrefs key has not been stored yet, the game is reset and the collectible target
	/// appears. PlayerPrefs persists between sessions, so once CollecShootOk stores the key the
	/// target stays hidden.
	/// </summary>
	private IEnumerator IShootAfter()
	{
		yield return new WaitForSeconds(0.3f);
		prizeget.Play("fall");
		yield return new WaitForSeconds(1.5f);
		prizeget.gameObject.SetActive(false);
		ItemGet("item_rc", true, true);
		UpscreenShow("item_rc", "upscreen", false);
		TextShow("ステージ05セリフ", 24);
		if (!PlayerPrefs.HasKey("男面03"))
		{
			shoot.ShootInit();
			up_collec.SetActive(true);
			up_corkshoot.SetActive(false);
		}
		ui.tool.top.obj.SetActive(true);
		ui.tool.action.obj.SetActive(true);
		up_screen.blocker.SetActive(false);
	}

	public void ShootMiss()
	{
		ui.tool.top.obj.SetActive(false);
		ui.tool.action.obj.SetActive(false);
		up_screen.blocker.SetActive(true);
		StartCoroutine(IShootMiss());
	}

	private IEnumerator IShootMiss()
	{
		yield return new WaitForSeconds(0.8f);
		ShootMissBackChange();
		ui.tool.top.obj.SetActive(true);
		ui.tool.action.obj.SetActive(true);
		up_screen.blocker.SetActive(false);
	}

	private void ShootMissBackChange()
	{
		UpscreenClose();
		UpscreenShow("Up_Text", "upscreen", false);
		TextShow("ステージ05セリフ", 22);

	}

	/// <summary>
	/// Opens the remote view with its cover closed, and only while no battery has been fitted.
	/// </summary>
	public void OnUpItemRemocon()
	{
		if (!isbattery)
		{
			UpscreenClose();
			isremoconcase = false;
			up_remoconcase.SetActive(true);
			UpscreenShow("Up_Controller", "upscreen", true);
		}
	}

	/// <summary>
	/// Taps toggle the battery cover. When the cover is open and the battery is selected, the
	/// battery is fitted and isbattery is set instead of closing the cover.
	/// </summary>
	public void OnRemoconBack()
	{
		if (!isremoconcase)
		{
			AudioController.Play("swish");
			isremoconcase = true;
			up_remoconcase.SetActive(false);
		}
		else
		{
			if (item.item_state.Contains("item_battery_u"))
			{
				AudioController.Play("ton");
				ItemUse("item_battery");
				up_batteryuse.SetActive(true);
				isbattery = true;
				TextShow("ステージ05セリフ", 26);
			}
			else
			{
				AudioController.Play("swish");
				isremoconcase = false;
				up_remoconcase.SetActive(true);
			}
		}
	}

	public void OnStandBottomSt05()
	{
		UpscreenShow("Up_StandBottom", "upscreen", true);
		if (!isstandlight)
		{
			TextShow("ステージ05セリフ", 28);
		}
		else
		{
			TextShow("ステージ05セリフ", 31);
		}
	}

	/// <summary>
	/// The bracelet must be used first to light the stand. After that, with a battery fitted and
	/// item_rc held, the car is placed and the locked IRcMove sequence starts.
	/// </summary>
	public void OnUpStandBottom()
	{
		if (!isstandlight)
		{
			if (item.item_state.Contains("item_bracelet_u"))
			{
				ItemUse("item_bracelet");
				up_standlight.SetActive(true);
				isstandlight = true;
				TextShow("ステージ05セリフ", 31);
			}
		}
		else
		{
			if (isbattery)
			{
				if (item.item_state.Contains("item_rc"))
				{
					ItemUse("item_rc");
					up_standrc.SetActive(true);
					ui.tool.top.obj.SetActive(false);
					ui.tool.action.obj.SetActive(false);
					up_screen.blocker.SetActive(true);
					StartCoroutine(IRcMove());
				}
			}
		}
	}

	/// <summary>
	/// The timeline runs 0.8 s wait, 3.5 s drive out, 1.5 s return, then 2 s more: about 7.8 s with
	/// input locked. Reparenting the mask under backrc makes it travel back with the returning car
	/// before it is hidden and ismaskget is set.
	/// </summary>
	private IEnumerator IRcMove()
	{
		yield return new WaitForSeconds(0.8f);
		AudioController.Play("rc");
		up_standrc.GetComponent<TweenPosition>().PlayForward();
		wheel01.PlayForward();
		wheel02.PlayForward();
		yield return new WaitForSeconds(3.5f);
		up_standrc.SetActive(false);
		up_bleceobj.SetActive(true);
		backrc.PlayForward();
		wheel03.PlayForward();
		wheel04.PlayForward();
		yield return new WaitForSeconds(1.5f);
		up_clearmask.transform.parent = backrc.gameObject.transform;
		yield return new WaitForSeconds(2f);
		up_clearmask.SetActive(false);
		AudioController.Stop("rc");
		UpscreenShow("Up_ClearMaskSt05", "upscreen", false);
		TextShow("ステージ05セリフ", 36);
		ismaskget = true;
		ui.tool.top.obj.SetActive(true);
		ui.tool.action.obj.SetActive(true);
		up_screen.blocker.SetActive(false);
	}

	public void OnScr06St05()
	{
		UpscreenShow("Up_DoorSt06", "upscreen", true);
		TextShow("ステージ05セリフ", 44);
	}

	public void CollecShootOk()
	{
		iscollecok = true;
		ui.tool.top.obj.SetActive(false);
		ui.tool.action.obj.SetActive(false);
		up_screen.blocker.SetActive(true);
		StartCoroutine(ICollecAfter());
	}

	/// <summary>
	/// Mirrors IShootAfter for the bonus target. Writing the PlayerPrefs key here is what later
	/// stops IShootAfter from showing the target again.
	/// </summary>
	private IEnumerator ICollecAfter()
	{
		yield return new WaitForSeconds(0.3f);
		up_collec.GetComponent<Animator>().Play("fall");
		yield return new WaitForSeconds(1.5f);
		up_collec.SetActive(false);
		UpscreenShow("Up_Collec03", "upscreen", true);
		TextShow("ステージ05セリフ", 47);
		PlayerPrefs.SetString("男面03", "Get");
		up_corkshoot.SetActive(false);
		ui.tool.top.obj.SetActive(true);
		ui.tool.action.obj.SetActive(true);
		up_screen.blocker.SetActive(false);
	}

}
