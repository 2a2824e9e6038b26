using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

public static class MyExtention
{
	/// <summary>Same length and the same values in the same order.</summary>
	public static bool ListEqual(List<int> a, List<int> b)
	{
		if (a.Count != b.Count)
		{
			return false;
		}
		for (int i = 0; i < a.Count; i++)
		{
			if (a[i] != b[i])
			{
				return false;
			}
		}
		return true;
	}
}

/// <summary>Shows sprite[n] of its list on the object's SpriteRenderer.</summary>
public class SpriteController : MonoBehaviour
{
	public List<Sprite> sprite = new List<Sprite>();

	public void ChangeNum(int num)
	{
		GetComponent<SpriteRenderer>().sprite = sprite[num];
	}
}

/// <summary>Who speaks a dialogue line.</summary>
public enum SelectCharacter
{
}

/// <summary>How a dialogue line is said.</summary>
public enum SelectSituation
{
}

public static class PublicMethod
{
	public static string StringBuild(params object[] values)
	{
		var builder = new StringBuilder();
		foreach (var value in values)
		{
			builder.Append(value);
		}
		return builder.ToString();
	}
}

/// <summary>The game server's address; GAME_SERVER_URL points it elsewhere.</summary>
public static class ServerExamination
{
	public static string BaseURL = Environment.GetEnvironmentVariable("GAME_SERVER_URL") ?? "https://game-api.example/festival/";
}

/// <summary>Decrypts the player's identifier kept in PlayerPrefs (AES, Base64).</summary>
public static class Crypt
{
	public static string password = "festival-cookie";

	public static string Decrypt(string text)
	{
		if (string.IsNullOrEmpty(text))
		{
			return string.Empty;
		}
		using (var aes = Aes.Create())
		{
			aes.Key = SHA256.HashData(Encoding.UTF8.GetBytes(password));
			aes.IV = MD5.HashData(Encoding.UTF8.GetBytes(password));
			var bytes = Convert.FromBase64String(text);
			return Encoding.UTF8.GetString(aes.DecryptCbc(bytes, aes.IV));
		}
	}
}

namespace Act
{
	/// <summary>The promotion settings from the game server's answer.</summary>
	public static class ActData
	{
		static Dictionary<string, string> data = new Dictionary<string, string>();

		public static void SetString(string key, string value)
		{
			data[key] = value;
		}

		public static string GetString(string key)
		{
			string value;
			return data.TryGetValue(key, out value) ? value : string.Empty;
		}

		public static int GetInt(string key)
		{
			int value;
			return int.TryParse(GetString(key), out value) ? value : 0;
		}
	}
}

namespace Ad.Extension
{
	public static class AdDebug
	{
		public static void LogWarning(object message)
		{
			Debug.LogWarning(message);
		}
	}
}

namespace UI
{
	/// <summary>The three tool bars: top, move and action.</summary>
	[Serializable]
	public class GameUI
	{
		public Tools tool;
	}

	[Serializable]
	public class Tools
	{
		public ToolBar top;
		public ToolBar move;
		public ToolBar action;
	}

	[Serializable]
	public class ToolBar
	{
		public GameObject obj;
	}
}
