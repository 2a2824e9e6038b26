/*
 * A four-slot cooking timer. Each slot state in takocnt is 0 empty, 1 cooking, 2 picked while
 * good, or 3 picked when burnt. Update advances the timers of cooking slots and swaps their
 * sprites. When all four slots are picked, TakoCheck either reports success to
 * Manager04.TakoyakiOk or resets the round after a short input lock.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TakoyakiSt04 : MonoBehaviour {
	[SerializeField] public Manager04 mana;
	[SerializeField] public List<GameObject> picks = new List<GameObject>();
	[SerializeField] public List<GameObject> takostart = new List<GameObject>();
	[SerializeField] public List<GameObject> takogood = new List<GameObject>();
	[SerializeField] public List<GameObject> takokoge = new List<GameObject>();
	[SerializeField] public List<GameObject> takook = new List<GameObject>();
	[SerializeField] public List<GameObject> takomiss = new List<GameObject>();

	private List<int> takocnt = new List<int>() {0,0,0,0};
	/// <summary>
	/// Success requires every slot to be picked in the good window, so all four states must end at
	/// 2.
	/// </summary>
	private List<int> takoanswer = new List<int>() { 2, 2, 2, 2 };
	private List<float> takotimes = new List<float>() { 0, 0, 0, 0 };

	private int pickcnt;

	void Update()
	{
		if (takocnt[0] == 1)
		{
			takotimes[0] += Time.deltaTime;
			// Example: at 4.2 s the good sprite shows, and past 5 s it becomes burnt. At exactly 5
			// s the first branch still wins.
			if (takotimes[0] >=3  && takotimes[0] <= 5)
			{
				takostart[0].SetActive(false);
				takogood[0].SetActive(true);
			}
			else if (takotimes[0] >= 5)
			{
				takogood[0].SetActive(false);
				takokoge[0].SetActive(true);
			}
		}

		if (takocnt[1] == 1)
		{
			takotimes[1] += Time.deltaTime;
			if (takotimes[1] >= 3 && takotimes[1] <= 5)
			{
				takostart[1].SetActive(false);
				takogood[1].SetActive(true);
			}
			else if (takotimes[1] >= 5)
			{
				takogood[1].SetActive(false);
				takokoge[1].SetActive(true);
			}
		}

		if (takocnt[2] == 1)
		{
			takotimes[2] += Time.deltaTime;
			if (takotimes[2] >= 3 && takotimes[2] <= 5)
			{
				takostart[2].SetActive(false);
				takogood[2].SetActive(true);
			}
			else if (takotimes[2] >= 5)
			{
				takogood[2].SetActive(false);
				takokoge[2].SetActive(true);
			}
		}

		if (takocnt[3] == 1)
		{
			takotimes[3] += Time.deltaTime;
			if (takotimes[3] >= 3  && takotimes[3] <= 5)
			{
				takostart[3].SetActive(false);
				takogood[3].SetActive(true);
			}
			else if (takotimes[3] >= 5)
			{
				takogood[3].SetActive(false);
				takokoge[3].SetActive(true);
			}
		}
	}

	public void OnInit()
	{
		pickcnt = 0;
		for (int i = 0; i < takocnt.Count; i++)
		{
			takocnt[i] = 0;
			takostart[i].SetActive(false);
			takogood[i].SetActive(false);
			takokoge[i].SetActive(false);
			takomiss[i].SetActive(false);
			takook[i].SetActive(false);
			takotimes[i] = 0;
		}
	}

	/// <summary>
	/// State 0 needs the washed pick (pickget) and the bowl selected, and it starts the sizzle
	/// sound only if it is not already playing. State 1 needs the pick selected and acts only once
	/// the good or burnt sprite is visible, so a tap before 3 s does nothing.
	/// </summary>
	public void OnTako(int num)
	{
		if (takocnt[num]==0)
		{
			if (mana.pickget)
			{
				if (mana.item.item_state.Contains("item_takoyaki_bowl_u"))
				{
					if (!AudioController.IsPlaying("juuu"))
					{
						AudioController.Play("juuu");
					}
					takostart[num].SetActive(true);
					takocnt[num]++;
					mana.ui.tool.action.obj.SetActive(false);
				}
			}
			else
			{
				mana.TextShow("ステージ04セリフ", 64);
			}
		}
		else if (takocnt[num]==1)
		{
			if (mana.item.item_state.Contains("item_pick_u"))
			{
				if (takogood[num].activeSelf)
				{
					takogood[num].SetActive(false);
					takook[num].SetActive(true);
					takocnt[num]++;
					pickcnt++;
					TakoCheck();
					picks[num].SetActive(true);
					StartCoroutine(ITakoPick(num));
				}
				if (takokoge[num].activeSelf)
				{
					takokoge[num].SetActive(false);
					takomiss[num].SetActive(true);
					takocnt[num]=3;
					pickcnt++;
					TakoCheck();
					picks[num].SetActive(true);
					StartCoroutine(ITakoPick(num));
				}
			}
		}
	}

	private IEnumerator ITakoPick(int num)
	{
		yield return new WaitForSeconds(0.5f);
		picks[num].SetActive(false);
	}

	private void TakoCheck()
	{
		// Example: final states {2,2,3,2} do not match, so ITakoMiss clears every slot after 0.5
		// s, unlocks input after another 0.5 s and shows the retry line.
		if (pickcnt == 4)
		{
			AudioController.Stop("juuu", 1);
			if (MyExtention.ListEqual(takocnt, takoanswer))
			{
				mana.TakoyakiOk();
			}
			else
			{
				mana.ui.tool.top.obj.SetActive(false);
				mana.ui.tool.action.obj.SetActive(false);
				mana.up_screen.blocker.SetActive(true);
				StartCoroutine(ITakoMiss());
			}
		}
	}

	private IEnumerator ITakoMiss()
	{
		yield return new WaitForSeconds(0.5f);
		for (int i = 0; i < takocnt.Count; i++)
		{
			takocnt[i] = 0;
			takomiss[i].SetActive(false);
			takook[i].SetActive(false);
			takotimes[i] = 0;
		}
		yield return new WaitForSeconds(0.5f);
		pickcnt = 0;
		mana.ui.tool.top.obj.SetActive(true);
		mana.ui.tool.action.obj.SetActive(true);
		mana.up_screen.blocker.SetActive(false);
		mana.UpscreenShow("Up_Text", "upscreen", false);
		mana.TextShow("ステージ04セリフ", 31);
	}

	public void OkAfter()
	{
		for (int i = 0; i < takook.Count; i++)
		{
			takook[i].SetActive(false);
		}
	}
}
