using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class Stages01To03Tests
{
	const string Syrups = "OnIceAreaSt01;OnIceUp;BackBtnAction;BackBtnAction;OnBottleFrame;";

	[Fact]
	public void Stage01ClearsIntoStage02()
	{
		Play.Stage(1, Syrups + "ItemBtnAction item_syrup;OnFrame01;ItemBtnAction item_syrup3;OnFrame02;ItemBtnAction item_syrup2;OnFrame04;wait 2.2;"
			+ "OnBottleFrame;BackBtnAction;ItemBtnAction item_keySt01;OnUpLanternSt01;wait 1.2;OnUpLanternSt01;OnMaskSt01;BackBtnAction;wait 1.1");
		Assert.Equal("Clear", PlayerPrefs.GetString("Stage01"));
		Assert.Equal("Stage02", Play.Scene);
		Assert.Equal("ステージ02セリフ #0", Play.Text);
	}

	[Fact]
	public void Stage02ClearsIntoStage03()
	{
		Play.Stage(2, "OnItemStick;BackBtnAction;OnCandyAreaSt02;OnUpCandyArea 1;CandyTweenFinish;OnItemCandy;BackBtnAction;"
			+ "ItemBtnAction item_candy1;ItemBtnAction item_candy1;OnUpItemCandy;BackBtnAction;OnCottonMachineSt02;ItemBtnAction item_lever;"
			+ "OnUpCottonMachine;OnUpCottonMachine;wait 1;ItemBtnAction item_candy2;OnUpCottonCandyIn;ItemBtnAction item_stick;OnMachineStick;"
			+ "pointer 30 40");
		var stick = ((Manager02)Play.Mana).candystick;
		Assert.Equal(30, stick.transform.position.x);
		Assert.Equal(-2, stick.transform.position.z);
		for (int i = 0; i < 3; i++) Play.Run("CandyMake.OnTriggerExit Col01;CandyMake.OnTriggerExit Col02;CandyMake.OnTriggerExit Col03;CandyMake.OnTriggerExit Col04");
		Play.Run("wait 1");
		Assert.Equal("item_cottoncandy", Play.Items);
		Assert.False(AudioController.IsPlaying("machine"));
		Play.Run("BackBtnAction;BackBtnAction;OnScr03MoveSt02;BackBtnAction;ItemBtnAction item_cottoncandy;OnScr03MoveSt02;BackBtnAction;BackBtnAction;wait 1.1");
		Assert.Equal("Stage03", Play.Scene);
	}

	[Fact]
	public void Stage03ClearsIntoStage04()
	{
		Play.Stage(3, "OnBoySt03;BackBtnAction;BackBtnAction;OnbucketSt03;OnUpBucketTopSt03;" + Play.Taps("InputSt03.OnBtn", "", 2, 5, 4, 6)
			+ "wait 2.3;OnItemBalloon;BackBtnAction;ItemBtnAction item_toothpick;OnUpItemBalloon;BackBtnAction;ItemBtnAction item_ball;OnClearMask;"
			+ "wait 1.5;BallAnimaFinished;BackBtnAction;BackBtnAction;wait 1.1");
		Assert.Equal("Stage04", Play.Scene);
	}

	[Fact]
	public void Stage03CollectibleIsInTheFishAreaAfterTheKeyRing()
	{
		Play.Stage(3, "OnFishWaterSt03;OnItemKeyRing");
		Assert.Equal("", Play.Items);
		Play.Run("wait 1;FishAnimaFinish;OnItemKeyRing;BackBtnAction;BackBtnAction;OnFishWaterSt03;wait 1;FishAnimaFinish");
		Assert.True(((Manager03)Play.Mana).up_collec02.activeSelf);
		Play.Run("OnCollection02");
		Assert.Equal("Up_Collection02", Play.Up);
		Assert.Equal("Get", PlayerPrefs.GetString("男面02"));
	}

	[Fact]
	public void WaveTapsCountOnlyAfterTheWaveEndsAndTheEighthArmsTheCollectible()
	{
		Play.Stage(1, "OnWaveSt01;BackBtnAction");
		Assert.Equal("", Play.Text);
		// A tap while the wave still runs does not count.
		Play.Run("OnWaveSt01;" + string.Concat(Enumerable.Repeat("wait 1.2;OnWaveSt01;", 7)));
		Assert.Equal("", Play.Text);
		Play.Run("wait 1.2;OnWaveSt01");
		Assert.Equal("ステージ01セリフ #33", Play.Text);
		Play.Run("BackBtnAction");
		Assert.Equal("Up_Collection01", Play.Up);
		Assert.Equal("Get", PlayerPrefs.GetString("男面01"));
	}

	[Fact]
	public void TheBottleFrameSolvesOnlyInOrderAndReturnsBottlesOnLeaving()
	{
		Play.Stage(1, Syrups + "ItemBtnAction item_syrup2;OnFrame01;ItemBtnAction item_syrup3;OnFrame02;ItemBtnAction item_syrup;OnFrame04");
		Assert.Equal("", Play.Items);
		Assert.False(Play.Mana.up_screen.blocker.activeSelf);
		// A filled slot gives its bottle back.
		Play.Run("OnFrame01");
		Assert.Equal("item_syrup2", Play.Items);
		Play.Run("BackBtnAction");
		Assert.Equal("", Play.Up);
		Assert.Equal("item_syrup2,item_syrup,item_syrup3", Play.Items);
		Play.Run("OnBottleFrame");
		Assert.False(((Manager01)Play.Mana).syrup02[2].activeSelf);
	}

	[Fact]
	public void CandyMakeCountsALeftZoneOnceAndGrowsEveryFourth()
	{
		Play.Stage(2, "CandyMake.OnTriggerExit Col01;CandyMake.OnTriggerExit Col01;CandyMake.OnTriggerExit Col02;CandyMake.OnTriggerExit Col03");
		var sizes = ((Manager02)Play.Mana).candysizes;
		Assert.False(sizes[0].activeSelf);
		Play.Run("CandyMake.OnTriggerExit Col01");
		Assert.True(sizes[0].activeSelf);
	}

	[Fact]
	public void TheColourLockWrapsAndLocksOnceSolved()
	{
		Play.Stage(2, Play.Taps("InputSt02.OnBtn", "InputSt02.ReleaseBtn 0", 11));
		var input = Host.Script<InputSt02>();
		Assert.Equal(0, Play.Get<List<int>>(input, "btncnt")[0]);
		Play.Run("InputSt02.OnBtn 0");
		Assert.False(input.btncols[1].enabled);
		Play.Run("InputSt02.ReleaseBtn 0");
		Assert.True(input.btncols[1].enabled);
		Play.Run(Play.Taps("InputSt02.OnBtn", "InputSt02.ReleaseBtn 0", 1, 1, 2, 1));
		Assert.True(AudioController.IsPlaying("Crear"));
		Play.Run("InputSt02.OnBtn 3;InputSt02.ReleaseBtn 3");
		Assert.All(input.btncols, c => Assert.False(c.enabled));
	}

	[Fact]
	public void TheBucketCodeWrapsAndLocksOnceSolved()
	{
		Play.Stage(3, "OnbucketSt03;OnUpBucketTopSt03;" + Play.Taps("InputSt03.OnBtn", "", 13, 5, 4));
		Assert.False(Play.Mana.up_screen.blocker.activeSelf);
		Play.Run(Play.Taps("InputSt03.OnBtn", "", 0, 0, 0, 6));
		Assert.True(Play.Mana.up_screen.blocker.activeSelf);
		Assert.All(Host.Script<InputSt03>().btncols, c => Assert.False(c.enabled));
		Play.Run("wait 2.2;OnUpBucketTopSt03");
		Assert.Equal("Up_Bucket", Play.Up);
	}
}
