using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Base of every stage manager: the up screens (close-ups kept in a history, a pop-up on top), the
/// text window, the items held and selected, the move buttons, the shared places and the clear.
/// </summary>
public class GameManager : MonoBehaviour
{
	public UI.GameUI ui;
	public ItemState item;
	public ScreenState screen;
	public UpScreenState up_screen;
	public StageClearState clear;
	public GameObject main_camera;
	public List<TextEvent> text_events = new List<TextEvent>();

	/// <summary>
	/// "" while the text window is closed; else the line shown, or the event's name and line
	/// number while its dialogue asset is absent.
	/// </summary>
	public string text_window = "";
	public int screen_num = 1;
	protected bool iswave;

	// Close-ups in the order they were opened, and the pop-up shown over them.
	List<string> upscreens = new List<string>();
	string popup;

	protected virtual IEnumerator Start()
	{
		UpscreenClose();
		text_window = "";
		ui.tool.top.obj.SetActive(true);
		screen.blocker.SetActive(false);
		up_screen.blocker.SetActive(false);
		yield return null;
	}

	void Update()
	{
		StageUpdate();
	}

	protected virtual void StageUpdate() { }

	protected virtual void Gimmic(Transform obj3d = null, Transform obj2d = null) { }

	public virtual void LocationEvent(int screen_num) { }

	public virtual void TapBtnAction(string text_gimmic = "") { }

	/// <summary>Back key or a tap on the background: closes the text window and steps back once.</summary>
	public virtual void BackBtnAction()
	{
		text_window = "";
		UpscreenBack();
	}

	public void UpscreenShow(string name, string layer, bool stack = false)
	{
		popup = null;
		if (stack)
		{
			upscreens.Add(name);
		}
		else
		{
			popup = name;
		}
		up_screen.now_up = name;
	}

	public void UpscreenBack()
	{
		if (popup != null)
		{
			popup = null;
		}
		else if (upscreens.Count > 0)
		{
			upscreens.RemoveAt(upscreens.Count - 1);
		}
		up_screen.now_up = upscreens.Count > 0 ? upscreens[upscreens.Count - 1] : "";
	}

	public void UpscreenClose()
	{
		popup = null;
		upscreens.Clear();
		up_screen.now_up = "";
	}

	public void TextShow(string event_name, int line = 0)
	{
		var ev = text_events.Find(e => e != null && e.event_name == event_name);
		if (ev != null && line < ev.parameters.Count)
		{
			text_window = ev.parameters[line].text;
		}
		else
		{
			text_window = event_name + " #" + line;
		}
	}

	public void ItemGet(string name, bool show = false, bool sound = false)
	{
		if (!item.item_state.Contains(name) && !item.item_state.Contains(name + "_u"))
		{
			item.item_state.Add(name);
		}
	}

	public void ItemUse(string name)
	{
		item.item_state.Remove(name);
		item.item_state.Remove(name + "_u");
	}

	/// <summary>The item bar: a tap selects the item, a tap on the selected one shows its close-up.</summary>
	public void ItemBtnAction(string name)
	{
		if (item.item_state.Contains(name + "_u"))
		{
			UpscreenShow(name, "upscreen", true);
		}
		else if (item.item_state.Contains(name))
		{
			for (int i = 0; i < item.item_state.Count; i++)
			{
				if (item.item_state[i].EndsWith("_u"))
				{
					item.item_state[i] = item.item_state[i].Substring(0, item.item_state[i].Length - 2);
				}
			}
			item.item_state[item.item_state.IndexOf(name)] = name + "_u";
		}
	}

	/// <summary>The move buttons: goes to that screen of the stage.</summary>
	public void MoveBtnAction(int screen_num)
	{
		this.screen_num = screen_num;
		LocationEvent(screen_num);
	}

	public void OnIceArea() { UpscreenShow("Up_IceArea", "upscreen", true); }

	public void OnAppleCandyArea() { UpscreenShow("Up_AppleCandyArea", "upscreen", true); }

	public void OnUpLantern() { UpscreenShow("Up_Lantern", "upscreen", true); }

	public void OnUpBucket() { UpscreenShow("Up_Bucket", "upscreen", true); }

	/// <summary>The crowd waves; iswave stays true until the wave ends a second later.</summary>
	public void OnWave()
	{
		iswave = true;
		StartCoroutine(IWave());
	}

	IEnumerator IWave()
	{
		yield return new WaitForSeconds(1f);
		iswave = false;
	}

	protected IEnumerator StageClear()
	{
		clear.StageSave();
		StartCoroutine(clear.ServerSend());
		int stage = StageClearState.StageNumber();
		yield return StartCoroutine(SceneMove("Stage" + (stage + 1).ToString("00")));
	}

	protected IEnumerator SceneMove(string scene_name)
	{
		screen.blocker.SetActive(true);
		yield return new WaitForSeconds(1f);
		SceneManager.LoadScene(scene_name);
	}
}

[System.Serializable]
public class ItemState
{
	/// <summary>"item_x" for an item held, "item_x_u" for the one selected for use.</summary>
	public List<string> item_state = new List<string>();
}

[System.Serializable]
public class ScreenState
{
	public GameObject blocker;
}

[System.Serializable]
public class UpScreenState
{
	public GameObject blocker;
	public string now_up = "";
}

/// <summary>Records the cleared stage in PlayerPrefs and posts it to the game server.</summary>
[System.Serializable]
public class StageClearState
{
	/// <summary>The stage's number, from the active scene's name "StageNN".</summary>
	public static int StageNumber()
	{
		return int.Parse(SceneManager.GetActiveScene().name.Substring("Stage".Length));
	}

	public void StageSave()
	{
		PlayerPrefs.SetString(SceneManager.GetActiveScene().name, "Clear");
	}

	public IEnumerator ServerSend()
	{
		var form = new WWWForm();
		form.AddField("unique_id", Crypt.Decrypt(PlayerPrefs.GetString("クッキー")));
		form.AddField("stage", StageNumber().ToString());
		using var www = new WWW(ServerExamination.BaseURL + "stageclear.php", form);
		yield return www;
	}
}
