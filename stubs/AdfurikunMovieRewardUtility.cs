// Stand-in for the reward-movie ad SDK (an ad service: no movie plays and no ad network is asked).
// It reports each status to the source object as the SDK does: prepared a frame after
// initialising, then started, finished and closed when played.
using System;
using System.Collections;
using UnityEngine;

public class AdfurikunMovieRewardUtility : MonoBehaviour
{
	public enum ADF_MovieStatus
	{
		NotPrepared,
		PrepareSuccess,
		StartPlaying,
		FinishedPlaying,
		FailedPlaying,
		AdClose
	}

	const string adnetworkkey = "stand-in";
	GameObject src;
	public bool disposed;

	public void Init()
	{
		Console.WriteLine("[movie sdk] init");
	}

	public void initializeMovieReward(string appid)
	{
		StartCoroutine(IPrepare(appid));
	}

	IEnumerator IPrepare(string appid)
	{
		yield return null;
		Report(ADF_MovieStatus.PrepareSuccess, appid);
	}

	public void setMovieRewardSrcObject(GameObject obj, string appid)
	{
		src = obj;
	}

	public void playMovieReward(string appid)
	{
		Report(ADF_MovieStatus.StartPlaying, appid);
		Report(ADF_MovieStatus.FinishedPlaying, appid);
		Report(ADF_MovieStatus.AdClose, appid);
	}

	void Report(ADF_MovieStatus status, string appid)
	{
		if (src != null) src.SendMessage("MovieRewardCallback", new ArrayList { status, appid, adnetworkkey });
	}

	public void dispose()
	{
		disposed = true;
		Console.WriteLine("[movie sdk] disposed");
	}
}
