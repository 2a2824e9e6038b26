using UnityEngine;
using Xunit;

public class Stages07To09Tests
{
	const string Masks = "OnMainManStart;BackBtnAction;BackBtnAction;OnItemMaskA;BackBtnAction;OnItemMaskB;BackBtnAction;OnDoorSt09;OnInDoorWall;";
	const string Wall = "ItemBtnAction item_mask_B;OnUpWall 0;ItemBtnAction item_mask_D;OnUpWall 1;ItemBtnAction item_mask_A;OnUpWall 2;ItemBtnAction item_mask_C;OnUpWall 3;";
	static readonly string GirlMask = Masks + "OnUpWall 3;BackBtnAction;" + Wall + "BackBtnAction;OnInDoorBox;OnUpInDoorBoxTop;" + Play.Taps("InputSt09.OnBtn", "", 0, 3, 9)
		+ "BackBtnAction;wait 1.5;OnItemGirlMask;BackBtnAction;wait 6;BackBtnAction;BackBtnAction;wait 2;";

	[Fact]
	public void Stage07ClearsIntoStage08()
	{
		Play.Stage(7, "OnRamuneStaff;BackBtnAction;RamuneInputOK;OnInputOkBtn;BackBtnAction;BackBtnAction;OnMainMan;BackBtnAction;OnRamuneWoman;"
			+ "BackBtnAction;BackBtnAction;OnUpRamune;wait 2.5;BackBtnAction;OnBBallBattler;BackBtnAction;ItemBtnAction item_glass_ball_ramune;"
			+ "OnBBallBattler;BackBtnAction;wait 1.5;BBallAnimaEnd;BackBtnAction");
		Assert.Equal("Up_ClearMaskSt07", Play.Up);
		Play.Run("BackBtnAction;BackBtnAction;wait 1.1");
		Assert.Equal("Stage08", Play.Scene);
	}

	[Fact]
	public void Stage07CollectibleIsTheDoorBellRungThreeTimes()
	{
		Play.Stage(7, "OnDoor;OnDoorBell;wait 3;OnDoorBell;wait 3");
		Assert.Equal("", Play.Text);
		Play.Run("OnDoorBell;wait 3");
		Assert.Equal("ステージ07セリフ #70", Play.Text);
		Play.Run("BackBtnAction");
		Assert.Equal("Up_Collection04", Play.Up);
		Assert.Equal("Get", PlayerPrefs.GetString("男面04"));
	}

	[Fact]
	public void Stage08ClearsIntoStage09()
	{
		Play.Stage(8, "OnItemMatch;BackBtnAction;OnDoor;OnDoorBell;wait 3.5;PaperAnimaEnd;OnItemPaper;BackBtnAction;ItemBtnAction item_paper1;"
			+ "OnScissorsSt08;wait 1.5;OnUpItemPaper02;BackBtnAction;OnCandle;OnUpCandle;ItemBtnAction item_match;OnUpCandle;wait 2;BackBtnAction;"
			+ "wait 2;OnHanabiGirlAfter;wait 3;HanabiFinished;OnDoor;OnDoorTenkey;" + Play.Taps("InputSt08.OnBtn", "", 9, 3, 3, 1, 3)
			+ "BackBtnAction;wait 1;BackBtnAction;wait 1.1");
		Assert.Equal("Stage09", Play.Scene);
	}

	[Fact]
	public void Stage09EndsInNormalEndByLeavingTheFestival()
	{
		Play.Stage(9, GirlMask + "OnFesOut;BackBtnAction;wait 1.1");
		Assert.Equal("NormalEnd", Play.Scene);
		Assert.Equal("True", PlayerPrefs.GetString("ノーマルエンド"));
		Assert.Equal("Clear", PlayerPrefs.GetString("Stage09"));
	}

	[Fact]
	public void TheFourCollectiblesOpenTheTrueEnding()
	{
		PlayerPrefs.DeleteAll();
		foreach (var key in new[] { "男面01", "男面02", "男面03", "男面04" }) PlayerPrefs.SetString(key, "Get");
		Host.Load("Stage09");
		Play.Run("wait 0.1;BackBtnAction;" + GirlMask);
		Assert.Equal("item_collection_piece", Play.Up);
		Assert.False(Play.Mana.screen.blocker.activeSelf);
		Assert.True(Play.Mana.ui.tool.move.obj.activeSelf);
		Play.Run("BackBtnAction;ItemBtnAction item_collection_piece;OnSanpo;wait 6;BackBtnAction;"
			+ "ItemBtnAction item_collection;OnLastMan;BackBtnAction;wait 1.1");
		Assert.Equal("TrueEnd", Play.Scene);
		Assert.Equal("True", PlayerPrefs.GetString("トゥルーエンド"));
	}

	[Fact]
	public void AWrongAnswerOnTheCodePanelClosesItAndTheStaffMustBeAskedAgain()
	{
		Play.Stage(7, "OnRamuneStaff;BackBtnAction");
		var mana = (Manager07)Play.Mana;
		Assert.True(mana.input.activeSelf);
		Play.Run("RamuneNG;OnInputOkBtn");
		Assert.Equal("ステージ07セリフ #24", Play.Text);
		Assert.False(mana.input.activeSelf);
		Assert.False(mana.screen.blocker.activeSelf);
		Play.Run("BackBtnAction");
		Assert.False(mana.input.activeSelf);
		Assert.Equal("", Play.Items);
	}

	[Fact]
	public void TheMaskWallGivesDFirstThenReturnsMasksLeftInAWrongLayout()
	{
		Play.Stage(9, Masks + "OnUpWall 3");
		Assert.Equal("item_mask_C,item_mask_A,item_mask_B,item_mask_D", Play.Items);
		Assert.Equal("item_mask_D", Play.Up);
		Assert.Equal("アイテムゲット時 #2", Play.Text);
		Play.Run("BackBtnAction;ItemBtnAction item_mask_A;OnUpWall 0;ItemBtnAction item_mask_B;OnUpWall 1");
		Assert.Equal("item_mask_C,item_mask_D", Play.Items);
		Assert.Equal("", Play.Text);
		Play.Run("BackBtnAction");
		Assert.Equal("Up_InDoor", Play.Up);
		Assert.Equal("item_mask_C,item_mask_D,item_mask_A,item_mask_B", Play.Items);
		Play.Run("OnInDoorWall;" + Wall);
		Assert.Equal("ステージ09セリフ #28", Play.Text);
		Assert.True(((Manager09)Play.Mana).maskokback.activeSelf);
	}

	[Fact]
	public void TheDoorCodesLockOnceSolved()
	{
		Play.Stage(8, Play.Taps("InputSt08.OnBtn", "", 9, 3, 3, 1, 2));
		Assert.Equal("", Play.Text);
		Play.Run("InputSt08.OnBtn 4");
		Assert.Equal("ステージ08セリフ #23", Play.Text);
		Assert.All(Host.Script<InputSt08>().btns, b => Assert.False(b.GetComponent<Collider>().enabled));

		Play.Stage(9, Play.Taps("InputSt09.OnBtn", "", 11, 3, 9));
		Assert.Equal("ステージ09セリフ #30", Play.Text);
		Assert.All(Host.Script<InputSt09>().btns, b => Assert.False(b.GetComponent<Collider>().enabled));
	}
}
