/*
 * Runs stage 06's puzzle chain on top of GameManager: public On* click handlers read and set
 * private progress flags and counters, open close-up screens, show dialogue lines and grant or
 * consume items. Some rewards are deferred to BackBtnAction, which reads counters set by earlier
 * clicks to hand out the towel or fan, reopen the drum screen, or run the door unlock and then the
 * stage clear. Nothing in this class calls DrumAfter or LockAfter; they finish the drum and keypad
 * steps. Coroutines block input while their effects play.
 */
using System.Collections;
using UnityEngine;

public class Manager06 : GameManager
{
	// ステージ固有ギミック用オブジェクト
	// 3D用
	public GameObject up_itemspatula; //アイテム：ヘラ

	public GameObject up_onboxtop;
	public GameObject up_boxtopout;
	public GameObject up_boxtopback;

	public GameObject up_itemdrumstick;//アイテム：ドラム用のバチ

	//2D用

	public GameObject up_doorlock;

	public DrumInputSt06 drum;

	/// <summary>
	/// Set to 1 by the first talk before the towel; BackBtnAction grants the towel only when it
	/// reads exactly 1, then bumps it to 2 so this fires once.
	/// </summary>
	private int girlcnt;//女の子に話しかけた回数
	/// <summary>
	/// 1 makes the next Back reopen the drum screen, 2 (set by IDrumAfter) makes it grant the fan;
	/// either case resets it to 0.
	/// </summary>
	private int drummancnt;//運搬業者に話しかけた回数

	private bool istowelget;//タオル入手判定
	private bool isboxopen;//箱クリック判定
	private bool istenkey;//テンキー解除判定

	private bool isclear;//クリア判定
	private bool isgetstick;//バチ入手判定
	private bool isnori;//ヘラでの作業判定
	private bool isdrumman;
	private bool isdrumok;//運搬業者判定
	private bool isstickdrum;//ドラムクリック判定


	protected override IEnumerator Start()
	{
		
		yield return StartCoroutine(base.Start());

		ui.tool.action.obj.SetActive(true);
		ui.tool.move.obj.SetActive(true);
		yield return new WaitForSeconds(0.01f);

		UpscreenShow ("Up_Text", "upscreen", false);

		TextShow("ステージ06セリフ", 0);
		AudioController.PlayMusic ("bgm");
		AudioController.Play ("bgm_insects");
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

		if (girlcnt == 1)
		{
			ItemGet("item_towel2", true, true);
			UpscreenShow("item_towel2", "upscreen", false);
			TextShow("アイテムゲット時St06", 0);
			istowelget = true;

			girlcnt++;
		}
		// Example: the first drum click with the stick sets this to 1, so closing that line with
		// Back opens the drum screen; later clicks open it directly because isstickdrum is set.
		if (drummancnt == 1)
		{
			drummancnt = 0;
			drum.DrumInit();
			UpscreenShow("Up_Drum", "upscreen", true);
		}
		if (drummancnt == 2)
		{
			drummancnt = 0;
			ItemGet("item_fan", true, true);
			UpscreenShow("item_fan", "upscreen", false);
			TextShow("アイテムゲット時St06", 6);
		}

		// The first Back after the keypad is solved plays the unlock and sets isclear; any later
		// Back starts StageClear.
		if (istenkey && !isclear)
		{
			isclear = true;
			StartCoroutine(ILockAfter());
		}
		else if (isclear)
		{
			StartCoroutine(StageClear());
		}
	}

	public void OnGirl()
	{
		if (!istowelget)
		{
			UpscreenShow("Up_Text", "upscreen", false);
			TextShow("ステージ06セリフ", 5);

			girlcnt++;
		}
		else
		{
			UpscreenShow("Up_Text", "upscreen", false);
			TextShow("ステージ06セリフ", 11);
		}
	}

	public void OnItemSpatula()
	{
		// The towel is spent and traded for the spatula only while item_state holds
		// "item_towel2_u".
		if (item.item_state.Contains("item_towel2_u"))
		{
			ItemUse("item_towel2");
			ItemGet("item_spatula", true, true);
		
			up_itemspatula.SetActive(false);

			UpscreenShow("item_spatula", "upscreen", false);
			TextShow("アイテムゲット時St06", 2);
		}
		else
		{
			TextShow("ステージ06セリフ", 13);
		}
	}

	/// <summary>
	/// Resets the box close-up to closed each time the bench opens, so isboxopen matches the lid
	/// objects.
	/// </summary>
	public void OnBenchSt06()
	{
		isboxopen = false;
		up_onboxtop.SetActive(true);
		up_boxtopout.SetActive(false);
		up_boxtopout.GetComponent<SpriteRenderer>().enabled = true;
		up_boxtopback.SetActive(false);

		UpscreenShow("Up_Bench", "upscreen", true);
	}

	public void OnBenchBox()
	{
		// The spatula must be used once (isnori) before the lid opens; once open, further clicks
		// do nothing until the bench is reopened.
		if (!isnori)
		{
			if (item.item_state.Contains("item_spatula_u"))
			{
				AudioController.Play ("pon");

				ItemUse("item_spatula");
				TextShow("ステージ06セリフ", 24);

				isnori = true;
			}
			else
			{
				TextShow("ステージ06セリフ", 22);
			}
		}
		else
		{
			if (!isboxopen)
			{
				AudioController.Play ("pon");

				isboxopen = true;
				up_onboxtop.SetActive(false);
				up_boxtopout.SetActive(true);
			}
		}
	}

	public void OnOutBoxTop()
	{
		AudioController.Play ("pon");

		// The back piece and the out sprite are shown alternately.
		up_boxtopback.SetActive(!up_boxtopback.activeSelf);
		up_boxtopout.GetComponent<SpriteRenderer>().enabled = !up_boxtopback.activeSelf;
	}

	public void OnItemDrumStick()
	{
		ItemGet("item_drumstick", true, true);

		up_itemdrumstick.SetActive(false);

		UpscreenShow("item_drumstick", "upscreen", false);
		TextShow("アイテムゲット時St06", 4);

		isgetstick = true;
	}

	public void OnDrumSt06()
	{
		// Without the stick, the first click and later clicks give different lines, and the
		// drum-done line once isdrumok is set.
		if (!isgetstick)
		{
			if (!isdrumman)
			{
				isdrumman = true;

				UpscreenShow("Up_Text", "upscreen", false);
				TextShow("ステージ06セリフ", 15);
			}
			else
			{
				if (isdrumok)
				{
					UpscreenShow("Up_Text", "upscreen", false);
					TextShow("ステージ06セリフ", 44);
				}
				else
				{
					UpscreenShow("Up_Text", "upscreen", false);
					TextShow("ステージ06セリフ", 42);
				}
			}
		}
		else
		{
			if (!isdrumok)
			{
				if (!isstickdrum)
				{
					drummancnt++;
					UpscreenShow("Up_Text", "upscreen", false);
					TextShow("ステージ06セリフ", 26);

					isstickdrum = true;
				}
				else
				{
					drum.DrumInit();
					UpscreenShow("Up_Drum", "upscreen", true);
				}
			}
		}

	}

	public void DrumAfter()
	{
		// Clearing isgetstick sends later drum clicks back to the dialogue branch, which now shows
		// the drum-done line.
		ItemUse("item_drumstick");
		isgetstick = false;

		ui.tool.top.obj.SetActive(false);
		ui.tool.action.obj.SetActive(false);
		up_screen.blocker.SetActive(true);

		StartCoroutine(IDrumAfter());
	}

	IEnumerator IDrumAfter()
	{
		// After the 0.8 s delay, drummancnt is set to 2 so the next Back grants the fan, and input
		// is restored.
		yield return new WaitForSeconds(0.8f);

		drummancnt = 2;

		DrumUpChange();

		TextShow("ステージ06セリフ", 31);

		ui.tool.top.obj.SetActive(true);
		ui.tool.action.obj.SetActive(true);
		up_screen.blocker.SetActive(false);
		isdrumok=true;
	}

	private void DrumUpChange()
	{
		UpscreenClose();
		UpscreenShow ("Up_Text", "upscreen", false);
	}

	public void OnScr07MoveSt06()
	{
		UpscreenShow ("Up_DoorSt06", "upscreen", true);
	}

	public void OnUpDoorLockSt06()
	{
		UpscreenShow ("Up_LockTenkeySt06", "upscreen", true);
	}

	/// <summary>
	/// Only marks the keypad solved; the door object is hidden by ILockAfter on the next Back.
	/// </summary>
	public void LockAfter()
	{
		AudioController.Play ("open");
		TextShow ("ステージ06セリフ", 35);

		istenkey = true;
	}

	IEnumerator ILockAfter()
	{
		ui.tool.top.obj.SetActive(false);
		up_screen.blocker.SetActive(true);

		yield return new WaitForSeconds(0.5f);

		AudioController.Play ("open");
		up_doorlock.SetActive (false);
		TextShow ("ステージ06セリフ", 37);
		ui.tool.top.obj.SetActive(true);
		up_screen.blocker.SetActive(false);
	}
}
