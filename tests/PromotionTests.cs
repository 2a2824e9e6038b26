using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using Ad.Adfurikun;
using UnityEngine;
using Xunit;

public class PromotionTests
{
	const string Page = "https://game-api.example/api/escape/actpackage.php?fid=10211&os=android&version=100&webviewtype=uniwebview&unique_id=";

	static string Encrypt(string text)
	{
		using (var aes = Aes.Create())
		{
			aes.Key = SHA256.HashData(Encoding.UTF8.GetBytes(Crypt.password));
			return Convert.ToBase64String(aes.EncryptCbc(Encoding.UTF8.GetBytes(text), MD5.HashData(Encoding.UTF8.GetBytes(Crypt.password))));
		}
	}

	static UniWebView WebView()
	{
		return Play.Get<UniWebView>(Host.Script<ActPackage>(), "u_webview");
	}

	[Fact]
	public void ThePromotionShowsItsPageWithThePlayersIdAndOpensWhatThePageSends()
	{
		Act.ActData.SetString("adenable", "adon");
		Act.ActData.SetString("actadrate", "10");
		Play.Load(2);
		PlayerPrefs.SetString("クッキー", Encrypt("player-7"));
		Assert.True(Host.Script<ActPackage>().IsPackage);
		Play.Run("ActPackage.Load;ActPackage.Show");
		Assert.Equal(Page + "player-7", WebView().url);
		Assert.True(WebView().shown);
		Assert.True(Play.Get<UnityEngine.UI.Image>(Host.Script<ActPackage>(), "close").gameObject.activeSelf);
		Play.Run("UniWebView.ReceiveMessage url://item/1?x=2");
		Assert.Equal("https://game-api.example/api/escape/item/1?x=2", Application.openedURL);
		Play.Run("ActPackage.Hide");
		Assert.False(WebView().shown);
	}

	[Fact]
	public void ThePromotionIsOffUnlessTheServerSaysAdonAndWithoutAnIdTheIdIsEmpty()
	{
		Act.ActData.SetString("adenable", "adoff");
		Act.ActData.SetString("actadrate", "10");
		Play.Load(2);
		Assert.False(Host.Script<ActPackage>().IsPackage);
		Play.Run("ActPackage.Reload");
		Assert.Equal(Page, WebView().url);
	}

	[Fact]
	public void AMessageOfAnotherSchemeOrAnEmptyOneOpensNothing()
	{
		Play.Load(2);
		Application.openedURL = null;
		Play.Run("ActPackage.Load;UniWebView.ReceiveMessage shop://item/1");
		WebView().ReceiveMessage("");
		Assert.Null(Application.openedURL);
	}
}

public class RewardMovieTests
{
	static List<string> Listen(AdfurikunMovie movie)
	{
		var seen = new List<string>();
		Host.Listen(movie, (appid, key, log) => seen.Add(key + "|" + log));
		return seen;
	}

	[Fact]
	public void InitThenPlayRaisesTheEventsInOrderAndLeavingTheSceneDisposesTheSdk()
	{
		Play.Load(1);
		var seen = Listen(Host.Script<AdfurikunMovie>());
		Play.Run("AdfurikunMovie.Init A1");
		Assert.Equal(new[] { "|A1:準備完了" }, seen);
		Play.Run("AdfurikunMovie.Play");
		Assert.Equal(new[] { "|A1:準備完了", "stand-in|A1:再生開始(stand-in)", "|A1:再生完了", "|A1:動画を閉じた" }, seen);
		var sdk = Engine.Components().OfType<AdfurikunMovieRewardUtility>().Single();
		Play.Load(2);
		Assert.True(sdk.disposed);
	}

	[Fact]
	public void PlayBeforeInitOnlyWarns()
	{
		Play.Load(1);
		var seen = Listen(Host.Script<AdfurikunMovie>());
		var output = new StringWriter();
		var console = Console.Out;
		Console.SetOut(output);
		try
		{
			Play.Run("AdfurikunMovie.Play");
		}
		finally
		{
			Console.SetOut(console);
		}
		Assert.Contains("[warning] AdfurikunMovie-------->Init Err!!!", output.ToString());
		Assert.Empty(seen);
	}

	[Fact]
	public void ASecondInitPlaysUnderTheNewIdWithTheSameSdk()
	{
		Play.Load(1);
		var seen = Listen(Host.Script<AdfurikunMovie>());
		Play.Run("AdfurikunMovie.Init A1;AdfurikunMovie.Init B2;AdfurikunMovie.Play");
		Assert.Contains("stand-in|B2:再生開始(stand-in)", seen);
		Assert.Single(Engine.Components().OfType<AdfurikunMovieRewardUtility>());
	}
}
