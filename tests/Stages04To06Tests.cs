using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class Stages04To06Tests
{
	const string Pick = "OnItemSandPick;BackBtnAction;OnHoseSt04;OnUpHoseSt04;ItemBtnAction item_pick_sand;OnUpHoseSt04;BackBtnAction;BackBtnAction;";
	const string Grill = "OnUpTakoyakiPlate;ItemBtnAction item_takoyaki_bowl;TakoyakiSt04.OnTako 0;TakoyakiSt04.OnTako 1;TakoyakiSt04.OnTako 2;TakoyakiSt04.OnTako 3;ItemBtnAction item_pick;";
	const string Cork = "OnMan;BackBtnAction;BackBtnAction;MoveBtnAction 4;OnBenchSt05;OnItemBlecelet;BackBtnAction;BackBtnAction;OnShootAreaSt05;";
	const string Stick = "OnGirl;BackBtnAction;BackBtnAction;ItemBtnAction item_towel2;OnItemSpatula;BackBtnAction;OnBenchSt06;OnBenchBox;ItemBtnAction item_spatula;"
		+ "OnBenchBox;OnBenchBox;OnItemDrumStick;BackBtnAction;BackBtnAction;OnDrumSt06;BackBtnAction;ItemBtnAction item_drumstick;";

	[Fact]
	public void Stage04ClearsIntoStage05()
	{
		Play.Stage(4, "OnTakoyakiBoy;BackBtnAction;" + Pick + "OnItemBowl;BackBtnAction;" + Grill + "wait 3.8;" + Play.Each("TakoyakiSt04.OnTako", "", 0, 1, 2, 3)
			+ "wait 1.5;BackBtnAction;PickGirlFinish;BackBtnAction;wait 0.8;BackBtnAction;ItemBtnAction item_takoyaki;OnTakoyakiBoy;BackBtnAction;TakomanFinish;"
			+ "BackBtnAction;ItemBtnAction item_driver;OnUpTakoyakiPlate;OnUpTakoyakiPlate;OnUpTakoyakiPlate;BackBtnAction;OnSpeakerMachine;"
			+ Play.Taps("SpeakerSt04.OnBtn", "wait 0.2", 4, 7, 8, 3) + "wait 1.6;BackBtnAction");
		Assert.Equal("ステージ04セリフ #60", Play.Text);
		Play.Run("BackBtnAction;wait 1.1");
		Assert.Equal("Stage05", Play.Scene);
	}

	[Fact]
	public void Stage05ClearsIntoStage06AndItsCollectibleTakesFiveShotsAtPrize10()
	{
		Play.Stage(5, Cork + Play.Each("ShootSt05.OnPrize", "wait 2.5", 3, 8, 7, 1, 5) + "wait 2");
		Assert.Equal("item_cork,item_bracelet,item_rc", Play.Items);
		Play.Run("BackBtnAction;OnShootAreaSt05;" + Play.Each("ShootSt05.OnPrize", "wait 2.5", 10, 10, 10, 10, 10) + "wait 2");
		Assert.Equal("Up_Collec03", Play.Up);
		Assert.Equal("Get", PlayerPrefs.GetString("男面03"));
		Play.Run("BackBtnAction;BackBtnAction;OnItemBattery;BackBtnAction;ItemBtnAction item_rc;ItemBtnAction item_rc;OnUpItemRemocon;OnRemoconBack;"
			+ "ItemBtnAction item_battery;OnRemoconBack;BackBtnAction;OnStandBottomSt05;ItemBtnAction item_bracelet;OnUpStandBottom;OnUpStandBottom;wait 8.5");
		Assert.Equal("Up_ClearMaskSt05", Play.Up);
		Assert.True(Play.Mana.ui.tool.top.obj.activeSelf);
		Assert.True(Play.Mana.ui.tool.action.obj.activeSelf);
		Assert.False(Play.Mana.up_screen.blocker.activeSelf);
		Play.Run("BackBtnAction;BackBtnAction;wait 1.1");
		Assert.Equal("Stage06", Play.Scene);
	}

	[Fact]
	public void Stage06ClearsIntoStage07()
	{
		Play.Stage(6, Stick + Play.Each("DrumInputSt06.OnDrumInput", "wait 0.5", 1, 0, 0, 1, 0, 1) + "wait 1;BackBtnAction");
		Assert.Equal("item_fan", Play.Items);
		Play.Run("BackBtnAction;OnScr07MoveSt06;OnUpDoorLockSt06;" + Play.Taps("LockInputSt06.OnBtn", "", 7, 3, 4) + "BackBtnAction;wait 0.8");
		Assert.Equal("ステージ06セリフ #37", Play.Text);
		Assert.True(Play.Mana.ui.tool.top.obj.activeSelf);
		Assert.False(Play.Mana.up_screen.blocker.activeSelf);
		Play.Run("BackBtnAction;wait 1.1");
		Assert.Equal("Stage07", Play.Scene);
	}

	[Fact]
	public void TheGrillNeedsTheWashedPickAndABurntBallFailsTheBatch()
	{
		Play.Stage(4, "OnItemBowl;BackBtnAction;" + Grill);
		Assert.Equal("ステージ04セリフ #64", Play.Text);
		Play.Run("BackBtnAction;" + Pick + Grill + "wait 2;TakoyakiSt04.OnTako 0");
		var grill = Host.Script<TakoyakiSt04>();
		Assert.Equal(1, Play.Get<List<int>>(grill, "takocnt")[0]);
		Play.Run("wait 1.8;" + Play.Each("TakoyakiSt04.OnTako", "", 0, 1, 2) + "wait 2;TakoyakiSt04.OnTako 3");
		Assert.Equal(new List<int> { 2, 2, 2, 3 }, Play.Get<List<int>>(grill, "takocnt"));
		Play.Run("wait 1.5");
		Assert.Equal("ステージ04セリフ #31", Play.Text);
		Assert.Equal("item_takoyaki_bowl,item_pick_u", Play.Items);
		Assert.Equal(new List<int> { 0, 0, 0, 0 }, Play.Get<List<int>>(grill, "takocnt"));
	}

	[Fact]
	public void TheGalleryMissesAWrongOrderAndAWrongCollectionShot()
	{
		Play.Stage(5, Cork + Play.Each("ShootSt05.OnPrize", "wait 2.5", 3, 8, 7, 5, 1) + "wait 1");
		Assert.Equal("ステージ05セリフ #22", Play.Text);
		Assert.Equal("item_cork,item_bracelet", Play.Items);
		Play.Run("BackBtnAction;OnShootAreaSt05;" + Play.Each("ShootSt05.OnPrize", "wait 2.5", 3, 8, 7, 1, 5) + "wait 2;BackBtnAction;OnShootAreaSt05;"
			+ Play.Each("ShootSt05.OnPrize", "wait 2.5", 10, 10, 10, 10, 9) + "wait 1");
		Assert.Equal("ステージ05セリフ #22", Play.Text);
		Assert.False(PlayerPrefs.HasKey("男面03"));
	}

	[Fact]
	public void TheDrumStartsOverAfterAWrongSixthTap()
	{
		Play.Stage(6, Stick + Play.Each("DrumInputSt06.OnDrumInput", "wait 0.5", 1, 0, 0, 1, 0, 0));
		Assert.Equal("ステージ06セリフ #29", Play.Text);
		Assert.Empty(Play.Get<List<int>>(Host.Script<DrumInputSt06>(), "taps"));
		Play.Run("BackBtnAction;" + Play.Each("DrumInputSt06.OnDrumInput", "wait 0.5", 1, 0, 0, 1, 0, 1) + "wait 1");
		Assert.Equal("ステージ06セリフ #31", Play.Text);
		Assert.Equal("", Play.Items);
	}

	[Fact]
	public void TheSpeakerCodeAndTheDoorLockLockOnceSolved()
	{
		Play.Stage(4, Play.Taps("SpeakerSt04.OnBtn", "wait 0.2", 4, 7, 8, 2));
		var speaker = Host.Script<SpeakerSt04>();
		Assert.True(speaker.btns[3].GetComponent<Collider>().enabled);
		Assert.False(Play.Mana.up_screen.blocker.activeSelf);
		Play.Run("SpeakerSt04.OnBtn 3;wait 0.2");
		Assert.All(speaker.btns, b => Assert.False(b.GetComponent<Collider>().enabled));
		Assert.True(Play.Mana.up_screen.blocker.activeSelf);

		Play.Stage(6, Play.Taps("LockInputSt06.OnBtn", "", 7, 3, 3));
		Assert.Equal("", Play.Text);
		Play.Run("LockInputSt06.OnBtn 2");
		Assert.Equal("ステージ06セリフ #35", Play.Text);
		Assert.All(Host.Script<LockInputSt06>().btncols, c => Assert.False(c.enabled));
	}
}
