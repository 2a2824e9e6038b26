// Stand-ins for the tween components (a renderer: nothing moves). Each keeps the way it was last
// played and prints it; the end events that a tween calls in a scene are called by the host.
using System;
using UnityEngine;

public class UITweener : MonoBehaviour
{
	public string played = "";

	void Played(string how)
	{
		played = how;
		Console.WriteLine("[tween] " + name + " " + how);
	}

	public void PlayForward() { Played("forward"); }
	public void PlayReverse() { Played("reverse"); }
	public void ResetToBeginning() { Played("reset"); }
}

public class TweenPosition : UITweener { }

public class TweenAlpha : UITweener { }

public class TweenRotation : UITweener { }
