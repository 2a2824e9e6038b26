using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using UnityEngine;
using Xunit;

public class GameManagerTests
{
	[Fact]
	public void BackLeavesAPopUpForTheCloseUpUnderItAndACloseUpForTheOneBefore()
	{
		Play.Stage(1, "OnIceAreaSt01;OnIceUp");
		Assert.Equal("Up_Bottles", Play.Up);
		Play.Run("BackBtnAction");
		Assert.Equal("Up_IceMachine", Play.Up);
		Assert.Equal("", Play.Text);
		Play.Run("ItemBtnAction item_syrup;ItemBtnAction item_syrup;OnIceUp");
		Assert.Equal("item_syrup", Play.Up);
		Play.Run("BackBtnAction");
		Assert.Equal("Up_IceMachine", Play.Up);
		Play.Run("BackBtnAction");
		Assert.Equal("", Play.Up);
	}

	[Fact]
	public void SelectingAnItemDeselectsTheOtherAndUseRemovesEitherForm()
	{
		Play.Stage(1, "OnIceAreaSt01;OnIceUp;ItemBtnAction item_syrup;ItemBtnAction item_syrup2");
		Assert.Equal("item_syrup,item_syrup2_u,item_syrup3", Play.Items);
		Play.Run("ItemUse item_syrup2;ItemUse item_syrup;ItemBtnAction item_syrup");
		Assert.Equal("item_syrup3", Play.Items);
	}

	[Fact]
	public void AMoveCallsTheStagesLocationEvent()
	{
		Play.Stage(5, "OnMan;BackBtnAction;BackBtnAction;MoveBtnAction 4");
		var mana = (Manager05)Play.Mana;
		Assert.False(mana.manobj.activeSelf);
		Assert.True(mana.mandrummove.activeSelf);
		Assert.Equal("item_cork", Play.Items);
	}

	[Fact]
	public async Task StageClearSavesPostsToTheServerAndLoadsTheNextStage()
	{
		var probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		var port = ((IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();
		var listener = new HttpListener();
		listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
		listener.Start();
		var before = ServerExamination.BaseURL;
		ServerExamination.BaseURL = "http://127.0.0.1:" + port + "/festival/";
		try
		{
			var request = listener.GetContextAsync();
			Play.Stage(7, "StageClear");
			Assert.Same(request, await Task.WhenAny(request, Task.Delay(10000)));
			var context = await request;
			Assert.Equal("/festival/stageclear.php", context.Request.Url.AbsolutePath);
			Assert.Contains("stage=7", new StreamReader(context.Request.InputStream).ReadToEnd());
			context.Response.Close();
			Assert.Equal("Clear", PlayerPrefs.GetString("Stage07"));
			Assert.True(Play.Mana.screen.blocker.activeSelf);
			Play.Run("wait 1");
			Assert.Equal("Stage08", Play.Scene);
			Assert.IsType<Manager08>(Play.Mana);
		}
		finally
		{
			ServerExamination.BaseURL = before;
			listener.Stop();
		}
	}
}
