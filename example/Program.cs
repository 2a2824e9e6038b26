using System;
using Act;
using UnityEngine.SceneManagement;

/// <summary>
/// Starts stage N, as in "dotnet run --project example -- 3 [adenable=adon actadrate=10]", and
/// plays it with one command a line from standard input.
/// </summary>
public static class Program
{
	public static int Main(string[] args)
	{
		int stage;
		if (args.Length == 0 || !int.TryParse(args[0], out stage) || stage < 1 || stage > 9)
		{
			Console.WriteLine("usage: dotnet run --project example -- STAGE(1-9) [adenable=adon actadrate=10]");
			return 1;
		}
		// The promotion settings stand for the game server's answer.
		for (int i = 1; i < args.Length; i++)
		{
			var eq = args[i].IndexOf('=');
			if (eq > 0) ActData.SetString(args[i].Substring(0, eq), args[i].Substring(eq + 1));
		}
		Host.Load("Stage" + stage.ToString("00"));
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			line = line.Trim();
			if (line.Length == 0 || line.StartsWith("#")) continue;
			if (Console.IsInputRedirected) Console.WriteLine("> " + line);
			if (!Host.Run(line))
			{
				Console.WriteLine("The end: " + SceneManager.GetActiveScene().name);
				break;
			}
		}
		UnityEngine.WWW.WaitSent();
		return 0;
	}
}
