/*
 * Drives one stage on top of GameManager. Public On* handlers grant items with ItemGet, consume
 * them with ItemUse, and open panels with UpscreenShow and TextShow. Multi-step events hide the
 * ui.tool buttons and raise a blocker, run a timed coroutine, then restore input. Private counters
 * and flags carry progress from a handler to the next BackBtnAction call. That call performs the
 * candle-triggered swap, stops the fireworks animation, and then opens the door or clears the
 * stage.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Manager08 : GameManager
{
	//ステージスクリプト
	//引数に持ったものを使う or タップした際の行動

	public GameObject hanabibefore;
	public GameObject hanabiafter;

	public GameObject itemmatch;
	public GameObject itempaper;

	public GameObject candlefire;

	public GameObject scissors01;
	public GameObject scissors02;
	
	public GameObject up_itemmatch;
	public GameObject up_itempaper;
	public GameObject up_candlefire;
	
	public GameObject up_doorlock;

	public Animator fireworksanima;

	public TweenPosition bell;

	/// <summary>
	/// ICandleAfter raises this from 0 to 1, and BackBtnAction raises it from 1 to 2 while starting
	/// the swap, so later back presses skip the swap.
	/// </summary>
	int hanabigirlcnt;
	bool isfirework;
	/// <summary>
	/// Set by TenkeyAfter. Together with isclear, it splits the next two back presses into opening
	/// the door and clearing the stage.
	/// </summary>
	bool istenkey;
	bool isclear;
	bool ispaperfall;
	bool isgirltalk;


	/// <summary>
	/// シーン開始
	/// </summary>
	protected override IEnumerator Start()
    {
		// BaseのStart処理の終了を待つため記述
		yield return StartCoroutine(base.Start());
		// ステージ毎の初期化ここから-----------------

		ui.tool.action.obj.SetActive(true);
		ui.tool.move.obj.SetActive(true);
		yield return new WaitForSeconds(0.01f);

		//導入テキスト
		UpscreenShow("Up_Text", "upscreen");
		TextShow("ステージ08セリフ");

		//BGM(共通)
		AudioController.PlayMusic("bgm");
		AudioController.Play("bgm_insects");
	}


	/// <summary>
	/// ステージ開始後、更新
	/// </summary>
	protected override void StageUpdate()
	{
		
	}

	/// <summary>
	/// ギミック開けた
	/// </summary>
	protected override void Gimmic(Transform obj3d=null, Transform obj2d=null)
	{
		base.Gimmic(obj3d, obj2d);
		//3d2d見る場合
		string name3d = string.Empty;
		string name2d = string.Empty;

		if(obj3d != null ){
			name3d = obj3d.name;
		}
		if(obj2d != null ){
			name2d = obj2d.name;
		}
	}

	/// <summary>
	/// 一度でもその場所に移動
	/// </summary>
    public override void LocationEvent(int screen_num)
    {
		base.LocationEvent(screen_num);
    }

	/// <summary>
	/// タップ時（1，2Dレイ）
	/// </summary>
	//=変数をifで使う場合に呼び引数に3d2dの名前を渡す　text_gimmic
	//=配置してないが遠いレイなど
	public override void TapBtnAction(string text_gimmic = "")
	{
		base.TapBtnAction(text_gimmic);
	}

	/// <summary>
	/// バックキー＆背景タップ時
	/// </summary>
	public override void BackBtnAction()
	{
		base.BackBtnAction();
		
		//屋内の間の出来事
		if(hanabigirlcnt == 1){
			// The counter is incremented first, so the swap cannot start again on a later back
			// press while IHanabiAfter is still waiting.
			hanabigirlcnt ++;
			//テキストを出さない
			ui.tool.move.obj.SetActive(false);
			screen.blocker.SetActive(true);
			// Plays the tween on the old object and shows the new one. IHanabiAfter disables the
			// old object after a 1.2 s wait, then restores the tools and lowers the blocker.
			hanabibefore.GetComponent<TweenAlpha>().PlayForward();
			hanabiafter.SetActive(true);
			StartCoroutine(IHanabiAfter());
		}

		if(isfirework){
			isfirework = false;
			//花火やめる
			fireworksanima.Play("wait");
		}

		// Trace after TenkeyAfter: the first back press sees istenkey true and isclear false, so
		// it sets isclear and opens the door through ITenkeyAfter. The second back press takes the
		// else branch and starts StageClear.
		if(istenkey && !isclear){
			isclear = true;
			StartCoroutine(ITenkeyAfter());
		}else if(isclear){
			StartCoroutine(StageClear());
		}
	}

	IEnumerator IHanabiAfter(){
		yield return new WaitForSeconds(1.2f);
		hanabibefore.SetActive(false);
		ui.tool.move.obj.SetActive(true);
		ui.tool.top.obj.SetActive(true);
		screen.blocker.SetActive(false);
	}
		
	/// <summary>
	/// Hides the top tool and blocks the upper screen, waits 0.5 s, removes the door lock, and then
	/// shows the follow-up text.
	/// </summary>
	IEnumerator ITenkeyAfter(){
		ui.tool.top.obj.SetActive(false);
		up_screen.blocker.SetActive(true);
		yield return new WaitForSeconds(0.5f);
		up_doorlock.SetActive(false);
		TextShow("ステージ08セリフ",25);
	}

	public void OnRamuneFlag(){
		UpscreenShow("Up_FlagSt07", "upscreen", true);
	}
	
	public void OnRamune(){
		UpscreenShow("Up_Text", "upscreen");
		TextShow("ステージ08セリフ",21);
	}

	public void OnMaingirl(){
		if(!isgirltalk){
			isgirltalk = true;
			UpscreenShow("Up_Text", "upscreen");
			TextShow("ステージ08セリフ",3);
		}else{
			UpscreenShow("Up_Text", "upscreen");
			TextShow("ステージ08セリフ",13);
		}
	}

	public void OnStepSt08(){
		UpscreenShow("Up_Step", "upscreen", true);
	}

	public void OnItemMatch(){
		ItemGet("item_match");
		itemmatch.SetActive(false);
		up_itemmatch.SetActive(false);
		UpscreenShow("item_match", "upscreen");
		TextShow("アイテムゲット時St08",0);
	}

	public void OnItemPaper(){
		ItemGet("item_paper1");
		itempaper.SetActive(false);
		up_itempaper.SetActive(false);
		UpscreenShow("item_paper1", "upscreen");
		TextShow("アイテムゲット時St08",2);
	}

	public void OnDoor(){
		UpscreenShow("Up_Door", "upscreen", true);
	}

	public void OnDoorTenkey(){
		UpscreenShow("Up_tenkeySt07", "upscreen", true);
	}

	/// <summary>
	/// Setting istenkey makes the next BackBtnAction open the door through ITenkeyAfter.
	/// </summary>
	public void TenkeyAfter(){
		AudioController.Play("btn");
		TextShow("ステージ08セリフ",23);
		istenkey = true;
	}

	public void OnDoorBell(){
		// ispaperfall guards the sequence, so the bell drops the paper only once.
		if(!ispaperfall){
			ispaperfall = true;
			ui.tool.top.obj.SetActive(false);
			ui.tool.action.obj.SetActive(false);
			up_screen.blocker.SetActive(true);
			StartCoroutine(IDoorBellAfter());
		}
	}

	/// <summary>
	/// Timeline: a 0.3 s pause, then the bell sound with the bell tween enabled for 2.0 s. Next the
	/// panel closes and the upper-screen blocker is swapped for the main one. After 0.2 s more, the
	/// paper's "move" animation plays. Input stays blocked until PaperAnimaEnd runs.
	/// </summary>
	IEnumerator IDoorBellAfter(){
		yield return new WaitForSeconds(0.3f);
		AudioController.Play("bell");
		bell.enabled = true;
		yield return new WaitForSeconds(2.0f);
		bell.enabled = false;
		UpscreenClose();
		up_screen.blocker.SetActive(false);
		ui.tool.move.obj.SetActive(false);
		screen.blocker.SetActive(true);
		yield return new WaitForSeconds(0.2f);
		itempaper.GetComponent<Animator>().Play("move");
	}

	/// <summary>
	/// Counterpart of IDoorBellAfter. Reveals the paper on the upper screen and restores the tools
	/// and blocker that the sequence disabled.
	/// </summary>
	public void PaperAnimaEnd(){
		up_itempaper.SetActive(true);
		ui.tool.top.obj.SetActive(true);
		ui.tool.move.obj.SetActive(true);
		screen.blocker.SetActive(false);
	}

	public void OnScissorsSt08(){
		// Acts only when item_state contains item_paper1_u; otherwise the tap does nothing.
		if(item.item_state.Contains("item_paper1_u")){
			AudioController.Play("swish");
			scissors01.SetActive(false);
			scissors02.SetActive(true);
			ui.tool.top.obj.SetActive(false);
			ui.tool.action.obj.SetActive(false);
			up_screen.blocker.SetActive(true);
			StartCoroutine(IScissorsAfter());
		}
	}

	/// <summary>
	/// After 0.8 s the scissors swap back and item_paper1 is replaced by item_paper2 in the
	/// inventory. The new item is then shown and input is restored.
	/// </summary>
	IEnumerator IScissorsAfter(){
		yield return new WaitForSeconds(0.8f);
		ItemUse("item_paper1");
		ItemGet("item_paper2");
		UpscreenShow("item_paper2", "upscreen");
		scissors01.SetActive(true);
		scissors02.SetActive(false);
		ui.tool.top.obj.SetActive(true);
		ui.tool.action.obj.SetActive(true);
		up_screen.blocker.SetActive(false);
	}

	/// <summary>
	/// Replaces item_paper2 with item_paper3, passing ItemGet two extra arguments that the other
	/// grants here omit, and reopens the panel on the new item.
	/// </summary>
	public void OnUpItemPaper02(){
		AudioController.Play("swish");
		ItemUse("item_paper2");
		ItemGet("item_paper3", true, false);
		UpscreenClose();
		UpscreenShow("item_paper3", "upscreen");
	}

	public void OnCandle(){
		UpscreenShow("Up_Candle", "upscreen", true);
	}

	public void OnUpCandle(){
		// Lighting requires item_match_u in item_state. The match is consumed and both candle
		// flames are shown before ICandleAfter starts.
		if(item.item_state.Contains("item_match_u")){
			AudioController.Play("match");
			ItemUse("item_match");
			candlefire.SetActive(true);
			up_candlefire.SetActive(true);
			ui.tool.top.obj.SetActive(false);
			ui.tool.action.obj.SetActive(false);
			StartCoroutine(ICandleAfter());
		}
	}

	/// <summary>
	/// The 1.2 s delay lets the flame show before the text. Raising hanabigirlcnt to 1 arms the
	/// swap in BackBtnAction.
	/// </summary>
	IEnumerator ICandleAfter(){
		yield return new WaitForSeconds(1.2f);
		CandleGirlChange();
		hanabigirlcnt ++;
	}

	void CandleGirlChange(){
		UpscreenClose();
		UpscreenShow("Up_text", "upscreen");
		TextShow("ステージ08セリフ",18);
	}

	public void OnHanabiGirlBefore(){
		UpscreenShow("Up_text", "upscreen");
		TextShow("ステージ08セリフ",15);
	}
	
	/// <summary>
	/// isfirework lets the next BackBtnAction return the animator to "wait". HanabiFinished stops
	/// the firework sound and closes the panel.
	/// </summary>
	public void OnHanabiGirlAfter(){
		AudioController.Play("firework");
		isfirework = true;
		fireworksanima.Play("move");
		UpscreenShow("Up_FireWorks", "upscreen", true);
		ui.tool.action.obj.SetActive(false);
	}

	public void HanabiFinished(){
		AudioController.Stop("firework");
		UpscreenClose();
	}
}
