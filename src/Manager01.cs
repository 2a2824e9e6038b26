/*
 * Runs the first stage's puzzle chain on top of GameManager. Talking to the man and then backing
 * out grants the handle. The ice machine yields three syrup bottles and, once the handle is
 * fitted, cups that take syrup. Placing bottles in a five-slot frame in the answer pattern reveals
 * the ice box and a key. The key opens the lantern, OnMaskSt01 sets isclear for StageClear, and
 * repeated wave taps unlock a saved collection entry. Timed coroutines hide the tool buttons and
 * raise up_screen.blocker during transitions.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Manager01 : GameManager
{
	public GameObject icehandle;

	public GameObject icebottle;

	public GameObject icecups;

	public GameObject up_icehandle;

	public GameObject up_icebottle;

	public GameObject up_icecup;

	public GameObject up_icebox;

	public GameObject up_itemkey;

	public GameObject up_lanternopen;

	public GameObject up_clearmask;

	public GameObject up_lanternclose;

	public List<GameObject> syrup01;

	public List<GameObject> syrup02;

	public List<GameObject> syrup03;

	public List<GameObject> syrup04;

	public List<GameObject> syrup05;

	public List<GameObject> taste01;

	public List<GameObject> taste02;

	public List<GameObject> taste03;

	/// <summary>
	/// Syrup code held by each of the five frame slots: 0 for empty, and 1 to 3 for item_syrup,
	/// item_syrup2 and item_syrup3. Index 0 belongs to OnFrame01 and the syrup01 sprites.
	/// </summary>
	private List<int> bottlesin = new List<int>
	{
		0,
		0,
		0,
		0,
		0
	};

	/// <summary>
	/// The solved pattern: syrup 1 in slot 0, syrup 3 in slot 1 and syrup 2 in slot 3, with slots 2
	/// and 4 empty.
	/// </summary>
	private List<int> bottlesanswer = new List<int>
	{
		1,
		3,
		0,
		2,
		0
	};

	/// <summary>
	/// Raised by each OnMan talk while the handle is not held. BackBtnAction grants the handle only
	/// when this is exactly 1, then raises it to 2 so the grant happens once.
	/// </summary>
	private int mantalkcnt;

	private int girlcnt;

	/// <summary>
	/// Counts wave taps after the first one, up to 8. BackBtnAction moves it from 8 to 9 when it
	/// grants the collection entry, which stops further counting.
	/// </summary>
	private int notouttap;

	private bool isbottleget;

	private bool isframe01;

	private bool isframe02;

	private bool isframe03;

	private bool isframe04;

	private bool isframe05;

	/// <summary>
	/// isbottle01 to 03 are true while that syrup bottle sits in a frame slot rather than in the
	/// inventory. BackBtnAction and BottleGet read them to give the bottle back.
	/// </summary>
	private bool isbottle01;

	private bool isbottle02;

	private bool isbottle03;

	private bool istaste01;

	private bool istaste02;

	private bool istaste03;

	private bool ishandle;

	private bool ishandleset;

	private bool isbottleok;

	private bool iskeyget;

	private bool isclear;

	private bool isframeup;

	private bool isouttap;

	private bool islanternkey;

	protected override IEnumerator Start()
	{
		yield return StartCoroutine(base.Start());
		ui.tool.action.obj.SetActive(true);
		ui.tool.move.obj.SetActive(true);
		yield return new WaitForSeconds(0.01f);
		UpscreenShow("Up_Text", "upscreen");
		TextShow("ステージ01セリフ", 14);
		AudioController.PlayMusic("bgm");
		AudioController.Play("bgm_insects");
	}

	protected override void StageUpdate()
	{
	}

	protected override void Gimmic(Transform obj3d = null, Transform obj2d = null)
	{
		base.Gimmic(obj3d, obj2d);
	}

	public override void LocationEvent(int screen_num)
	{
		base.LocationEvent(screen_num);
	}

	public override void TapBtnAction(string text_gimmic = "")
	{
		base.TapBtnAction(text_gimmic);
	}

	public override void BackBtnAction()
	{
		base.BackBtnAction();
		// This runs when the frame screen was opened, the puzzle is unsolved and now_up no longer
		// contains "Up_Sy". Each bottle still in a slot is then given back and its flag cleared.
		// OnBottleFrame clears the slots themselves when the screen is reopened.
		if (isframeup && !isbottleok && !up_screen.now_up.Contains("Up_Sy"))
		{
			if (isbottle01)
			{
				ItemGet("item_syrup", false, true);
				isbottle01 = false;
			}
			if (isbottle02)
			{
				ItemGet("item_syrup2", false, true);
				isbottle02 = false;
			}
			if (isbottle03)
			{
				ItemGet("item_syrup3", false, true);
				isbottle03 = false;
			}
			isframeup = false;
		}
		// Hands over the handle on the back press that follows the first talk with the man.
		if (mantalkcnt == 1)
		{
			ItemGet("item_handle", true);
			UpscreenShow("item_handle", "upscreen");
			TextShow("アイテムゲット時St01", 2);
			ishandle = true;
			mantalkcnt++;
		}
		// isclear is set only by OnMaskSt01, so backing out of the clear-face screen starts
		// StageClear.
		if (isclear)
		{
			StartCoroutine(StageClear());
		}
		// Reached once the ninth wave tap has raised notouttap to 8. Raising it to 9 here grants
		// the collection entry and saves the PlayerPrefs key only once.
		if (notouttap == 8)
		{
			notouttap++;
			UpscreenShow("Up_Collection01", "upscreen");
			TextShow("ステージ01セリフ", 35);
			PlayerPrefs.SetString("男面01", "Get");
		}
	}

	public void OnIceAreaSt01()
	{
		// Until the handle is fitted, the ice area only opens the machine's up screen. Afterwards,
		// the base OnIceArea handles the tap.
		if (!ishandleset)
		{
			UpscreenShow("Up_IceMachine", "upscreen", true);
		}
		else
		{
			OnIceArea();
		}
	}

	public void OnMan()
	{
		if (!ishandle)
		{
			UpscreenShow("Up_Text", "upscreen");
			TextShow("ステージ01セリフ", 2);
			mantalkcnt++;
		}
		else
		{
			UpscreenShow("Up_Text", "upscreen");
			TextShow("ステージ01セリフ", 10);
		}
	}

	public void OnIceUp()
	{
		// The first tap collects the three syrup bottles. Later taps do nothing until the handle
		// is fitted. After that, each tap empties all three cups and opens the cup screen for
		// fresh pours.
		if (!isbottleget)
		{
			ItemGet("item_syrup", true);
			ItemGet("item_syrup2", true);
			ItemGet("item_syrup3", true);
			icebottle.SetActive(false);
			up_icebottle.SetActive(false);
			UpscreenShow("Up_Bottles", "upscreen");
			TextShow("アイテムゲット時St01", 0);
			isbottleget = true;
		}
		else if (ishandleset)
		{
			for (int i = 0; i < taste01.Count; i++)
			{
				taste01[i].SetActive(false);
				taste02[i].SetActive(false);
				taste03[i].SetActive(false);
			}
			istaste01 = false;
			istaste02 = false;
			istaste03 = false;
			UpscreenShow("Up_Cup", "upscreen", true);
		}
	}

	public void OnHandleSet()
	{
		// The handle can only be fitted once the bottles are taken. Before that, this tap collects
		// the bottles exactly as the first branch of OnIceUp does.
		if (isbottleget)
		{
			if (item.item_state.Contains("item_handle_u"))
			{
				AudioController.Play("gata");
				ItemUse("item_handle");
				icehandle.SetActive(true);
				up_icehandle.SetActive(true);
				ui.tool.top.obj.SetActive(false);
				ui.tool.action.obj.SetActive(false);
				up_screen.blocker.SetActive(true);
				StartCoroutine(IIceChange());
				ishandleset = true;
			}
			else if (!ishandleset)
			{
				TextShow("ステージ01セリフ", 29);
			}
		}
		else
		{
			ItemGet("item_syrup", true);
			ItemGet("item_syrup2", true);
			ItemGet("item_syrup3", true);
			icebottle.SetActive(false);
			up_icebottle.SetActive(false);
			UpscreenShow("Up_Bottles", "upscreen");
			TextShow("アイテムゲット時St01", 0);
			isbottleget = true;
		}
	}

	/// <summary>
	/// After 0.5 s, reveals the cups and restores the tool buttons and blocker that OnHandleSet
	/// turned off.
	/// </summary>
	private IEnumerator IIceChange()
	{
		yield return new WaitForSeconds(0.5f);
		icecups.SetActive(true);
		up_icecup.SetActive(true);
		ui.tool.top.obj.SetActive(true);
		ui.tool.action.obj.SetActive(true);
		up_screen.blocker.SetActive(false);
	}

	public void OnIceCup01()
	{
		// Each cup takes one pour. The first syrup state found, checked in the order syrup,
		// syrup2, syrup3, picks which taste sprite shows, and no item is used up. OnIceCup02 and
		// OnIceCup03 do the same for their own cups.
		if (!istaste01)
		{
			if (item.item_state.Contains("item_syrup_u"))
			{
				AudioController.Play("swish");
				taste01[0].SetActive(true);
				istaste01 = true;
			}
			else if (item.item_state.Contains("item_syrup2_u"))
			{
				AudioController.Play("swish");
				taste01[1].SetActive(true);
				istaste01 = true;
			}
			else if (item.item_state.Contains("item_syrup3_u"))
			{
				AudioController.Play("swish");
				taste01[2].SetActive(true);
				istaste01 = true;
			}
		}
	}

	public void OnIceCup02()
	{
		if (!istaste02)
		{
			if (item.item_state.Contains("item_syrup_u"))
			{
				AudioController.Play("swish");
				taste02[0].SetActive(true);
				istaste02 = true;
			}
			else if (item.item_state.Contains("item_syrup2_u"))
			{
				AudioController.Play("swish");
				taste02[1].SetActive(true);
				istaste02 = true;
			}
			else if (item.item_state.Contains("item_syrup3_u"))
			{
				AudioController.Play("swish");
				taste02[2].SetActive(true);
				istaste02 = true;
			}
		}
	}

	public void OnIceCup03()
	{
		if (!istaste03)
		{
			if (item.item_state.Contains("item_syrup_u"))
			{
				AudioController.Play("swish");
				taste03[0].SetActive(true);
				istaste03 = true;
			}
			else if (item.item_state.Contains("item_syrup2_u"))
			{
				AudioController.Play("swish");
				taste03[1].SetActive(true);
				istaste03 = true;
			}
			else if (item.item_state.Contains("item_syrup3_u"))
			{
				AudioController.Play("swish");
				taste03[2].SetActive(true);
				istaste03 = true;
			}
		}
	}

	public void OnBottleFrame()
	{
		// Before the puzzle is solved, opening the frame resets it: every syrup sprite is hidden,
		// the slots are zeroed and the slot flags are cleared. Once it is solved, the first later
		// tap gives the key.
		if (!isbottleok)
		{
			for (int i = 0; i < syrup01.Count; i++)
			{
				syrup01[i].SetActive(false);
				syrup02[i].SetActive(false);
				syrup03[i].SetActive(false);
				syrup04[i].SetActive(false);
				syrup05[i].SetActive(false);
			}
			for (int j = 0; j < bottlesin.Count; j++)
			{
				bottlesin[j] = 0;
			}
			isframe01 = false;
			isframe02 = false;
			isframe03 = false;
			isframe04 = false;
			isframe05 = false;
			isframeup = true;
			UpscreenShow("Up_SyrupFlame", "upscreen", true);
		}
		else if (!iskeyget)
		{
			ItemGet("item_keySt01", true);
			up_itemkey.SetActive(false);
			UpscreenShow("item_keySt01", "upscreen");
			TextShow("アイテムゲット時St01", 4);
			iskeyget = true;
		}
	}

	public void OnFrame01()
	{
		// An empty slot takes the selected syrup, uses it from the inventory and records its code
		// in bottlesin[0]. A filled slot gives its bottle back through OnPutBottle. OnFrame02 to
		// OnFrame05 do the same for slots 1 to 4.
		if (!isframe01)
		{
			if (item.item_state.Contains("item_syrup_u"))
			{
				AudioController.Play("pon");
				ItemUse("item_syrup");
				syrup01[0].SetActive(true);
				isbottle01 = true;
				isframe01 = true;
				bottlesin[0] = 1;
				// The answer is checked only after a placement that matches it: syrup 1 here,
				// syrup 3 in slot 1, or syrup 2 in slot 3.
				if (MyExtention.ListEqual(bottlesin, bottlesanswer))
				{
					BottleOK();
				}
			}
			else if (item.item_state.Contains("item_syrup2_u"))
			{
				AudioController.Play("pon");
				ItemUse("item_syrup2");
				syrup01[1].SetActive(true);
				isbottle02 = true;
				isframe01 = true;
				bottlesin[0] = 2;
			}
			else if (item.item_state.Contains("item_syrup3_u"))
			{
				AudioController.Play("pon");
				ItemUse("item_syrup3");
				syrup01[2].SetActive(true);
				isbottle03 = true;
				isframe01 = true;
				bottlesin[0] = 3;
			}
		}
		else
		{
			OnPutBottle(0);
		}
	}

	public void OnFrame02()
	{
		if (!isframe02)
		{
			if (item.item_state.Contains("item_syrup_u"))
			{
				AudioController.Play("pon");
				ItemUse("item_syrup");
				syrup02[0].SetActive(true);
				isbottle01 = true;
				isframe02 = true;
				bottlesin[1] = 1;
			}
			else if (item.item_state.Contains("item_syrup2_u"))
			{
				AudioController.Play("pon");
				ItemUse("item_syrup2");
				syrup02[1].SetActive(true);
				isbottle02 = true;
				isframe02 = true;
				bottlesin[1] = 2;
			}
			else if (item.item_state.Contains("item_syrup3_u"))
			{
				AudioController.Play("pon");
				ItemUse("item_syrup3");
				syrup02[2].SetActive(true);
				isbottle03 = true;
				isframe02 = true;
				bottlesin[1] = 3;
				if (MyExtention.ListEqual(bottlesin, bottlesanswer))
				{
					BottleOK();
				}
			}
		}
		else
		{
			OnPutBottle(1);
		}
	}

	public void OnFrame03()
	{
		if (!isframe03)
		{
			if (item.item_state.Contains("item_syrup_u"))
			{
				AudioController.Play("pon");
				ItemUse("item_syrup");
				syrup03[0].SetActive(true);
				isframe03 = true;
				isbottle01 = true;
				bottlesin[2] = 1;
			}
			else if (item.item_state.Contains("item_syrup2_u"))
			{
				AudioController.Play("pon");
				ItemUse("item_syrup2");
				syrup03[1].SetActive(true);
				isframe03 = true;
				isbottle02 = true;
				bottlesin[2] = 2;
			}
			else if (item.item_state.Contains("item_syrup3_u"))
			{
				AudioController.Play("pon");
				ItemUse("item_syrup3");
				syrup03[2].SetActive(true);
				isframe03 = true;
				isbottle03 = true;
				bottlesin[2] = 3;
			}
		}
		else
		{
			OnPutBottle(2);
		}
	}

	public void OnFrame04()
	{
		if (!isframe04)
		{
			if (item.item_state.Contains("item_syrup_u"))
			{
				AudioController.Play("pon");
				ItemUse("item_syrup");
				syrup04[0].SetActive(true);
				isframe04 = true;
				isbottle01 = true;
				bottlesin[3] = 1;
			}
			else if (item.item_state.Contains("item_syrup2_u"))
			{
				AudioController.Play("pon");
				ItemUse("item_syrup2");
				syrup04[1].SetActive(true);
				isframe04 = true;
				isbottle02 = true;
				bottlesin[3] = 2;
				if (MyExtention.ListEqual(bottlesin, bottlesanswer))
				{
					BottleOK();
				}
			}
			else if (item.item_state.Contains("item_syrup3_u"))
			{
				AudioController.Play("pon");
				ItemUse("item_syrup3");
				syrup04[2].SetActive(true);
				isframe04 = true;
				isbottle03 = true;
				bottlesin[3] = 3;
			}
		}
		else
		{
			OnPutBottle(3);
		}
	}

	public void OnFrame05()
	{
		if (!isframe05)
		{
			if (item.item_state.Contains("item_syrup_u"))
			{
				AudioController.Play("pon");
				ItemUse("item_syrup");
				syrup05[0].SetActive(true);
				isframe05 = true;
				isbottle01 = true;
				bottlesin[4] = 1;
			}
			else if (item.item_state.Contains("item_syrup2_u"))
			{
				AudioController.Play("pon");
				ItemUse("item_syrup2");
				syrup05[1].SetActive(true);
				isframe05 = true;
				isbottle02 = true;
				bottlesin[4] = 2;
			}
			else if (item.item_state.Contains("item_syrup3_u"))
			{
				AudioController.Play("pon");
				ItemUse("item_syrup3");
				syrup05[2].SetActive(true);
				isframe05 = true;
				isbottle03 = true;
				bottlesin[4] = 3;
			}
		}
		else
		{
			OnPutBottle(4);
		}
	}

	private void OnPutBottle(int framenum)
	{
		// Clears the slot's flag, hands the bottle back by its code, then zeroes the slot. The
		// code is read before zeroing because BottleGet needs it to pick the bottle; a code of 0
		// returns nothing.
		if (framenum == 0)
		{
			isframe01 = false;
			BottleGet(bottlesin[framenum]);
			bottlesin[0] = 0;
		}
		else if (framenum == 1)
		{
			isframe02 = false;
			BottleGet(bottlesin[framenum]);
			bottlesin[1] = 0;
		}
		else if (framenum == 2)
		{
			isframe03 = false;
			BottleGet(bottlesin[framenum]);
			bottlesin[2] = 0;
		}
		else if (framenum == 3)
		{
			isframe04 = false;
			BottleGet(bottlesin[framenum]);
			bottlesin[3] = 0;
		}
		else if (framenum == 4)
		{
			isframe05 = false;
			BottleGet(bottlesin[framenum]);
			bottlesin[4] = 0;
		}
	}

	/// <summary>
	/// bottlenum is the syrup type, 1 to 3. Since each bottle sits in at most one slot, hiding that
	/// bottle's sprite in all five slots is enough.
	/// </summary>
	private void BottleGet(int bottlenum)
	{
		if (isbottle01 && bottlenum == 1)
		{
			ItemGet("item_syrup");
			isbottle01 = false;
			syrup01[0].SetActive(false);
			syrup02[0].SetActive(false);
			syrup03[0].SetActive(false);
			syrup04[0].SetActive(false);
			syrup05[0].SetActive(false);
		}
		else if (isbottle02 && bottlenum == 2)
		{
			ItemGet("item_syrup2");
			isbottle02 = false;
			syrup01[1].SetActive(false);
			syrup02[1].SetActive(false);
			syrup03[1].SetActive(false);
			syrup04[1].SetActive(false);
			syrup05[1].SetActive(false);
		}
		else if (isbottle03 && bottlenum == 3)
		{
			ItemGet("item_syrup3");
			isbottle03 = false;
			syrup01[2].SetActive(false);
			syrup02[2].SetActive(false);
			syrup03[2].SetActive(false);
			syrup04[2].SetActive(false);
			syrup05[2].SetActive(false);
		}
	}

	/// <summary>
	/// Locks input for the solved animation: the tool buttons are turned off and the blocker stays
	/// up until IBottleOK restores them.
	/// </summary>
	private void BottleOK()
	{
		ui.tool.top.obj.SetActive(false);
		ui.tool.action.obj.SetActive(false);
		up_screen.blocker.SetActive(true);
		StartCoroutine(IBottleOK());
	}

	private IEnumerator IBottleOK()
	{
		// The sequence takes about 1.9 s in total (0.8 + 0.8 + 0.3). isbottleok is set only at the
		// end, so until then OnBottleFrame still treats the frame as unsolved.
		yield return new WaitForSeconds(0.8f);
		UpscreenBack();
		yield return new WaitForSeconds(0.8f);
		AudioController.Play("pon");
		up_icebox.SetActive(true);
		yield return new WaitForSeconds(0.3f);
		ui.tool.top.obj.SetActive(true);
		ui.tool.action.obj.SetActive(true);
		up_screen.blocker.SetActive(false);
		isbottleok = true;
	}

	public void OnUpLanternSt01()
	{
		// The first tap with the key selected uses the key and opens the lantern after a delay.
		// Once ILanternAfter sets islanternkey, taps go to the base OnUpLantern instead.
		if (!islanternkey)
		{
			if (item.item_state.Contains("item_keySt01_u"))
			{
				AudioController.Play("open");
				ItemUse("item_keySt01");
				ui.tool.action.obj.SetActive(false);
				StartCoroutine(ILanternAfter());
			}
		}
		else
		{
			OnUpLantern();
		}
	}

	private IEnumerator ILanternAfter()
	{
		// Swaps the closed lantern for the open one after 0.8 s, and gives back the action tool
		// 0.2 s later.
		yield return new WaitForSeconds(0.8f);
		up_lanternclose.SetActive(false);
		up_lanternopen.SetActive(true);
		yield return new WaitForSeconds(0.2f);
		ui.tool.action.obj.SetActive(true);
		islanternkey = true;
	}

	public void OnMaskSt01()
	{
		UpscreenShow("Up_ClearFace", "upscreen", true);
		up_clearmask.SetActive(false);
		TextShow("ステージ01セリフ", 22);
		isclear = true;
	}

	public void OnScre03St01()
	{
		// girlcnt only separates the first visit (entry 19) from every later visit (entry 31).
		if (girlcnt == 0)
		{
			girlcnt++;
			UpscreenShow("Up_Text", "upscreen");
			TextShow("ステージ01セリフ", 19);
		}
		else
		{
			UpscreenShow("Up_Text", "upscreen");
			TextShow("ステージ01セリフ", 31);
		}
	}

	public void OnWaveSt01()
	{
		// Acts only while the base iswave flag is clear. The first call shows entry 0. Later calls
		// count toward the collection until the saved key exists. The ninth call overall shows
		// entry 33 and leaves notouttap at 8 for BackBtnAction.
		if (!iswave)
		{
			OnWave();
			if (!isouttap)
			{
				isouttap = true;
				UpscreenShow("Up_Text", "upscreen");
				TextShow("ステージ01セリフ", 0);
			}
			else if (notouttap <= 8 && !PlayerPrefs.HasKey("男面01"))
			{
				notouttap++;
				if (notouttap == 8)
				{
					UpscreenShow("Up_Text", "upscreen", true);
					TextShow("ステージ01セリフ", 33);
				}
			}
		}
	}

	public void OnMaskSt03()
	{
		UpscreenShow("Up_Text", "upscreen");
		TextShow("ステージ01セリフ", 37);
	}
}
