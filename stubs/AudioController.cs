// Stand-in for the audio toolkit's AudioController (a device: nothing is heard). It keeps the set
// of names playing and prints each change.
using System;
using System.Collections.Generic;

public static class AudioController
{
	public static HashSet<string> playing = new HashSet<string>();

	public static void Play(string name)
	{
		playing.Add(name);
		Console.WriteLine("[sound] play " + name);
	}

	public static void PlayMusic(string name)
	{
		playing.Add(name);
		Console.WriteLine("[sound] music " + name);
	}

	public static void Stop(string name)
	{
		playing.Remove(name);
		Console.WriteLine("[sound] stop " + name);
	}

	public static void Stop(string name, float fadeOut)
	{
		Stop(name);
	}

	public static bool IsPlaying(string name)
	{
		return playing.Contains(name);
	}
}
