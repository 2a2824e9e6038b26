/*
 * Runs a stage on top of GameManager whose progress lives in private counters and flags. Tap
 * handlers set them, and the next BackBtnAction reads them to play the box opening, the mask
 * event, the indoorman fade, the mask C reward, one of two endings, or the mask wall reset. A
 * four-slot wall puzzle is tracked by maskflgs (slot filled) and maskin (mask index per slot, -1
 * when empty), which is compared with maskans after each placement. Start sets istrue from saved
 * keys; it decides whether IManTween hands over the collection piece that starts the second mask
 * chain.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Manager09 : GameManager
{
	//ステージスクリプト
	//引数に持ったものを使う or タップした際の行動

	public GameObject maskd;
	public GameObject indoorman;
	public GameObject fesoutman;
	public GameObject maskokback;

	public GameObject up_girlmask;
	public GameObject up_itemmaska;
	public GameObject up_itemmaskb;
	public GameObject up_boxtop;
	public GameObject up_girlmasks;
	public GameObject up_manmasks;
	public TweenAlpha masklight;
	public TweenAlpha girlmasklight;
	public TweenAlpha girlmask;
	public TweenAlpha manmasklight;
	public TweenAlpha manmaskslight;
	public TweenAlpha manmask;
	
	/// <summary>
	/// Per-slot state for wall slots 0-3. Slot 3 starts filled with mask 3, as maskin {-1,-1,-1,3}
	/// shows. The first tap on that slot collects mask D instead of returning it.
	/// </summary>
	List<bool> maskflgs = new List<bool>{false,false,false,true};
	List<int> maskin = new List<int>{-1,-1,-1,3};
	/// <summary>
	/// Solution by slot: slot 0 holds mask 1 (B), slot 1 holds mask 3 (D), slot 2 holds mask 0 (A),
	/// and slot 3 holds mask 2 (C).
	/// </summary>
	List<int> maskans = new List<int>{1,3,0,2};
	/// <summary>
	/// masks01 belongs to slot 0 and masks04 to slot 3. Each list is indexed by mask number 0-3, as
	/// MaskUse shows.
	/// </summary>
	public List<GameObject> masks01;
	public List<GameObject> masks02;
	public List<GameObject> masks03;
	public List<GameObject> masks04;

	/// <summary>
	/// Step counters advanced first by a handler and then by BackBtnAction. boxcnt becomes 1 in
	/// InputAfter and 2 when the box opens. girlcnt becomes 1 in OnItemGirlMask, then 2, 3 and 4 on
	/// successive back presses. mancnt rises in OnMainManStart and becomes 2 when mask C is
	/// granted.
	/// </summary>
	int boxcnt;
	int girlcnt;
	int mancnt;

	bool isfirstmask4;
	bool ismaskok;
	bool ismaskc;
	bool isclear;
	bool istrue;
	bool ismaskgive;
	bool isgirlmask;
	bool iswallup;

	/// <summary>
	/// ismaskgetNN records that a mask has been obtained, and ismaskNNset that it currently sits on
	/// the wall. A reset returns only masks that are both obtained and placed.
	/// </summary>
	bool ismaskget01;
	bool ismaskget02;
	bool ismaskget03;
	bool ismaskget04;

	bool ismask01set;
	bool ismask02set;
	bool ismask03set;
	bool ismask04set;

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
		TextShow("ステージ09セリフ");

		//BGM(共通)
		AudioController.PlayMusic("bgm");
		AudioController.Play("bgm_insects");

		// istrue needs all four saved keys. Any missing key leaves it false, and IManTween then
		// skips the collection piece.
		if(PlayerPrefs.HasKey("男面01") && PlayerPrefs.HasKey("男面02")
			&& PlayerPrefs.HasKey("男面03")
			&& PlayerPrefs.HasKey("男面04")){
			istrue = true;
		}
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
		
		// Each counter branch increments before acting, so one back press advances each counter by
		// one step at most.
		if(boxcnt == 1){
			boxcnt++;
			ui.tool.top.obj.SetActive(false);
			ui.tool.action.obj.SetActive(false);
			up_screen.blocker.SetActive(true);
			//テキストを出さない
			StartCoroutine(IBoxOpen());
		}
		
		//マスクイベントきたー
		if(girlcnt == 1){
			girlcnt++;
			ui.tool.top.obj.SetActive(false);
			ui.tool.action.obj.SetActive(false);
			up_screen.blocker.SetActive(true);
			StartCoroutine(IMaskEvent());
		}else if(girlcnt == 2){
			girlcnt++;
			UpscreenClose();
			UpscreenShow("Up_text", "upscreen");
			TextShow("ステージ09セリフ",36);
		}else if(girlcnt == 3){
			girlcnt++;
			indoorman.GetComponent<TweenAlpha>().PlayForward();
			screen.blocker.SetActive(true);
			ui.tool.move.obj.SetActive(false);
			StartCoroutine(IManTween());
		}

		// Granting mask C sets ismaskc, so OnMainManStart stops raising mancnt and shows its other
		// text.
		if(mancnt == 1){
			ismaskget03 = true;
			ismaskc = true;
			mancnt ++;
			ItemGet("item_mask_C");
			UpscreenShow("item_mask_C", "upscreen");
			TextShow("アイテムゲット時",0);
		}

		// Both endings send and save through clear, set a PlayerPrefs flag and change scene.
		// ismaskgive, set only by OnLastMan, picks TrueEnd over NormalEnd.
		if(isclear){
			if(ismaskgive){
				StartCoroutine(clear.ServerSend());
				clear.StageSave();
				PlayerPrefs.SetString("トゥルーエンド","True");
				StartCoroutine(SceneMove("TrueEnd"));
			}else{
				StartCoroutine(clear.ServerSend());
				clear.StageSave();
				PlayerPrefs.SetString("ノーマルエンド","True");
				StartCoroutine(SceneMove("NormalEnd"));
			}
		}

		//壁をしまうときイベント分岐
		if(iswallup){
			// Resets the wall only while it is unsolved and once Up_MaskWall is no longer in
			// now_up, so a solved wall keeps its masks.
			if(!ismaskok && !up_screen.now_up.Contains("Up_MaskWall")){
			iswallup = false;
				// Returns each mask that was obtained and is still placed, using the same false
				// argument to ItemGet as MaskOut.
				if(ismaskget01 && ismask01set){
					ismask01set = false;
					ItemGet("item_mask_A",false);
				}
				if(ismaskget02 && ismask02set){
					ismask02set = false;
					ItemGet("item_mask_B",false);
				}
				if(ismaskget03 && ismask03set){
					ismask03set = false;
					ItemGet("item_mask_C",false);
				}
				if(ismaskget04 && ismask04set){
					ismask04set = false;
					ItemGet("item_mask_D",false);
				}
				// Clears the slots and hides the mask objects. Until mask D has been collected,
				// slot 3 is put back to holding mask 3 and masks04 is left as is, so the first-tap
				// pickup still works.
				for (int i = 0; i < maskflgs.Count; i++)
				{
					maskflgs[i] = false;
					maskin[i] = -1;
					masks01[i].SetActive(false);
					masks02[i].SetActive(false);
					masks03[i].SetActive(false);
					if(ismaskget04){
						masks04[i].SetActive(false);
					}else{
						maskflgs[3] = true;
						maskin[3] = 3;
					}
				}
			}
		}
	}

	/// <summary>
	/// A 0.8 s pause, the sound, the lid hidden, then 0.2 s more before input returns.
	/// </summary>
	IEnumerator IBoxOpen(){
		yield return new WaitForSeconds(0.8f);
		AudioController.Play("pon");
		up_boxtop.SetActive(false);
		yield return new WaitForSeconds(0.2f);
		ui.tool.top.obj.SetActive(true);
		ui.tool.action.obj.SetActive(true);
		up_screen.blocker.SetActive(false);
	}
	
	/// <summary>
	/// Staged reveal in which each wait gives the previous tween time to run before the next
	/// starts, about 5.3 s in total. It ends by opening the mask panel and setting isgirlmask,
	/// which OnFesOut needs for the normal clear.
	/// </summary>
	IEnumerator IMaskEvent(){
		yield return new WaitForSeconds(0.8f);
		AudioController.Play("pon");
		up_girlmasks.SetActive(true);
		yield return new WaitForSeconds(0.5f);
		masklight.PlayForward();
		yield return new WaitForSeconds(1.0f);
		AudioController.Play("recovery");
		up_girlmasks.GetComponent<TweenAlpha>().PlayForward();
		masklight.PlayReverse();
		girlmasklight.PlayForward();
		yield return new WaitForSeconds(1.5f);
		girlmask.PlayForward();
		girlmasklight.PlayReverse();
		yield return new WaitForSeconds(1.5f);
		girlmask.gameObject.SetActive(false);
		UpscreenShow("Up_GirlMask", "upscreen", true);
		TextShow("ステージ09セリフ",34);
		ui.tool.top.obj.SetActive(true);
		ui.tool.action.obj.SetActive(true);
		up_screen.blocker.SetActive(false);
		isgirlmask = true;
	}

	/// <summary>
	/// After 1.2 s, indoorman is swapped for fesoutman.
	/// </summary>
	IEnumerator IManTween(){
		yield return new WaitForSeconds(1.2f);
		indoorman.SetActive(false);
		fesoutman.SetActive(true);

		// Input is restored either way. With istrue the piece is also handed over and line 47 is
		// shown.
		if(!istrue){
			screen.blocker.SetActive(false);
			ui.tool.move.obj.SetActive(true);
		}else{
			screen.blocker.SetActive(false);
			ui.tool.move.obj.SetActive(true);
			ItemGet("item_collection_piece");
			UpscreenShow("item_collection_piece", "upscreen");
			TextShow("ステージ09セリフ",47);
		}
	}

	/// <summary>
	/// Needs item_collection_piece_u in item_state. Spending the piece starts IManMaskEvent, which
	/// grants item_collection for OnLastMan.
	/// </summary>
	public void OnSanpo(){
		if(item.item_state.Contains("item_collection_piece_u")){
			ItemUse("item_collection_piece");
			ui.tool.top.obj.SetActive(false);
			ui.tool.action.obj.SetActive(false);
			up_screen.blocker.SetActive(true);
			StartCoroutine(IManMaskEvent());
		}
	}

	

	/// <summary>
	/// Same timing pattern as IMaskEvent, about 5.3 s, ending with item_collection granted and
	/// input restored.
	/// </summary>
	IEnumerator IManMaskEvent(){
		yield return new WaitForSeconds(0.8f);
		AudioController.Play("pon");
		up_manmasks.SetActive(true);
		yield return new WaitForSeconds(0.5f);
		manmaskslight.PlayForward();
		yield return new WaitForSeconds(1.0f);
		up_manmasks.GetComponent<TweenAlpha>().PlayForward();
		AudioController.Play("recovery");
		manmaskslight.PlayReverse();
		manmasklight.PlayForward();
		yield return new WaitForSeconds(1.5f);
		manmask.PlayForward();
		manmasklight.PlayReverse();
		yield return new WaitForSeconds(1.5f);
		manmask.gameObject.SetActive(false);
		ItemGet("item_collection");
		UpscreenShow("item_collection", "upscreen");
		TextShow("ステージ09セリフ",57);
		ui.tool.top.obj.SetActive(true);
		ui.tool.action.obj.SetActive(true);
		up_screen.blocker.SetActive(false);
	}

	public void OnRamuneFlag(){
		UpscreenShow("Up_FlagSt07", "upscreen", true);
	}
	
	public void OnMaskAGirl(){
		UpscreenShow("Up_text", "upscreen");
		TextShow("ステージ09セリフ",17);
	}

	public void OnMaskBWoman(){
		UpscreenShow("Up_text", "upscreen");
		TextShow("ステージ09セリフ",20);
	}

	public void OnMaskCBoy(){
		UpscreenShow("Up_text", "upscreen");
		TextShow("ステージ09セリフ",23);
	}
	public void OnMaskDGirl(){
		UpscreenShow("Up_text", "upscreen");
		TextShow("ステージ09セリフ",26);
	}

	public void OnItemMaskA(){
		ismaskget01 = true;
		ItemGet("item_mask_A");
		up_itemmaska.SetActive(false);
		UpscreenShow("item_mask_A", "upscreen");
		TextShow("アイテムゲット時",4);
	}

	public void OnItemMaskB(){
		ismaskget02 = true;
		ItemGet("item_mask_B");
		up_itemmaskb.SetActive(false);
		UpscreenShow("item_mask_B", "upscreen");
		TextShow("アイテムゲット時",6);
	}

	/// <summary>
	/// While mask C has not been granted, each visit raises mancnt. The grant itself happens in
	/// BackBtnAction when mancnt is 1.
	/// </summary>
	public void OnMainManStart(){
		if(!ismaskc){
			mancnt ++;
			UpscreenShow("Up_text", "upscreen");
			TextShow("ステージ09セリフ",10);
		}else{
			UpscreenShow("Up_text", "upscreen");
			TextShow("ステージ09セリフ",14);
		}

	}

	public void OnDoorSt09(){
		UpscreenShow("Up_InDoor", "upscreen", true);
	}

	/// <summary>
	/// iswallup lets BackBtnAction reset the wall once its panel is closed.
	/// </summary>
	public void OnInDoorWall(){
		iswallup = true;
		UpscreenShow("Up_MaskWall", "upscreen", true);
	}

	/// <summary>
	/// num is the slot 0-3. For an empty slot, the first selected mask found in the order A, B, C,
	/// D is placed and the solution is tested. For a filled slot, its mask is given back through
	/// MaskOut and the slot is cleared. Once ismaskok is set, taps do nothing. Example: with slot 1
	/// empty and item_mask_D_u in item_state, mask 3 goes to slot 1 and maskin[1] becomes 3.
	/// </summary>
	public void OnUpWall(int num){
		if(!ismaskok){
			if(!maskflgs[num]){
				if(item.item_state.Contains("item_mask_A_u")){
					AudioController.Play("pon");
					ismask01set = true;
					ItemUse("item_mask_A");
					maskflgs[num] = true;
					MaskUse(num,0);
					MaskAfter();
				}else if(item.item_state.Contains("item_mask_B_u")){
					AudioController.Play("pon");
					ismask02set = true;
					ItemUse("item_mask_B");
					maskflgs[num] = true;
					MaskUse(num,1);
					MaskAfter();
				}else if(item.item_state.Contains("item_mask_C_u")){
					AudioController.Play("pon");
					ismask03set = true;
					ItemUse("item_mask_C");
					maskflgs[num] = true;
					MaskUse(num,2);
					MaskAfter();
				}else if(item.item_state.Contains("item_mask_D_u")){
					AudioController.Play("pon");
					ismask04set = true;
					ItemUse("item_mask_D");
					maskflgs[num] = true;
					MaskUse(num,3);
					MaskAfter();
				}
			}else if(num == 0){
				MaskOut(maskin[num]);
				masks01[maskin[num]].SetActive(false);
				maskflgs[num] = false;
				maskin[num] = -1;
			}else if(num == 1){
				MaskOut(maskin[num]);
				masks02[maskin[num]].SetActive(false);
				maskflgs[num] = false;
				maskin[num] = -1;
			}else if(num == 2){
				MaskOut(maskin[num]);
				masks03[maskin[num]].SetActive(false);
				maskflgs[num] = false;
				maskin[num] = -1;
			}else if(num == 3){
				// The first tap on slot 3 takes the starting mask as a new item with pickup text,
				// rather than returning it through MaskOut.
				if(!isfirstmask4){
					ismaskget04 = true;
					isfirstmask4 = true;
					maskd.SetActive(false);
					ItemGet("item_mask_D");
					UpscreenShow("item_mask_D", "upscreen");
					TextShow("アイテムゲット時",2);
					
					masks04[maskin[num]].SetActive(false);
					maskflgs[num] = false;
					maskin[num] = -1;
				}else{
					MaskOut(maskin[num]);
					masks04[maskin[num]].SetActive(false);
					maskflgs[num] = false;
					maskin[num] = -1;
				}
			}
		}
	}

	/// <summary>
	/// Shows the slot's mask object and records the mask in maskin. A posnum outside 0-3 changes
	/// nothing.
	/// </summary>
	void MaskUse(int posnum,int masknum){
		if(posnum == 0){
			masks01[masknum].SetActive(true);
			maskin[posnum] = masknum;
		}else if(posnum == 1){
			masks02[masknum].SetActive(true);
			maskin[posnum] = masknum;
		}else if(posnum == 2){
			masks03[masknum].SetActive(true);
			maskin[posnum] = masknum;
		}else if(posnum == 3){
			masks04[masknum].SetActive(true);
			maskin[posnum] = masknum;
		}
	}

	/// <summary>
	/// Maps mask index 0-3 to items A-D, clearing that mask's placed flag and putting the item
	/// back. Other values do nothing.
	/// </summary>
	void MaskOut(int num){
		if(num == 0){
			ismask01set = false;
			ItemGet("item_mask_A",false);
		}else if(num == 1){
			ismask02set = false;
			ItemGet("item_mask_B",false);
		}else if(num == 2){
			ismask03set = false;
			ItemGet("item_mask_C",false);
		}else if(num == 3){
			ismask04set = false;
			ItemGet("item_mask_D",false);
		}
	}

	/// <summary>
	/// The wall is solved when maskin equals maskans, meaning every slot holds its assigned mask.
	/// ismaskok then locks the wall and blocks the reset in BackBtnAction.
	/// </summary>
	void MaskAfter(){
		if(MyExtention.ListEqual(maskin,maskans)){
			maskokback.SetActive(true);
			ismaskok = true;
			TextShow("ステージ09セリフ",28);
		}
	}

	public void OnInDoorBox(){
		UpscreenShow("Up_InDoorBox", "upscreen", true);
	}

	public void OnUpInDoorBoxTop(){
		UpscreenShow("Up_tenkeySt09", "upscreen", true);
	}

	/// <summary>
	/// Raising boxcnt to 1 arms the box opening for the next back press.
	/// </summary>
	public void InputAfter(){
		AudioController.Play("open");
		TextShow("ステージ09セリフ",30);
		boxcnt ++;
	}

	public void OnItemGirlMask(){
		ui.tool.top.obj.SetActive(false);
		up_girlmask.SetActive(false);
		girlcnt++;
		TextShow("ステージ09セリフ",32);
	}

	/// <summary>
	/// isgirlmask, set at the end of IMaskEvent, allows the normal clear. Otherwise the tap falls
	/// back to OnWave.
	/// </summary>
	public void OnFesOut(){
		if(isgirlmask){
			UpscreenShow("Up_text", "upscreen");
			TextShow("ステージ09セリフ",44);
			isclear = true;
		}else{
			OnWave();
		}
	}

	/// <summary>
	/// Handing over item_collection sets both isclear and ismaskgive, so the next back press
	/// chooses TrueEnd.
	/// </summary>
	public void OnLastMan(){
		if(item.item_state.Contains("item_collection_u")){
			ItemUse("item_collection");
			UpscreenShow("Up_text", "upscreen");
			TextShow("ステージ09セリフ",51);
			isclear = true;
			ismaskgive = true;
		}else{
			UpscreenShow("Up_text", "upscreen");
			TextShow("ステージ09セリフ",42);
		}
	}
}
