/*
 * Runs a four-button colour puzzle. Pressing a button shows its pressed object, steps its colour
 * index and disables the other buttons' colliders. Releasing it hides that object and compares all
 * four indices with answers. A match plays the clear sound and leaves every collider disabled for
 * good; otherwise all colliders are re-enabled.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class InputSt02 : MonoBehaviour
{
	public Manager02 mana;

	public List<GameObject> btns = new List<GameObject>();

	public List<Collider> btncols = new List<Collider>();

	private List<SpriteController> btnmarks = new List<SpriteController>();

	private List<SpriteController> pushmarks = new List<SpriteController>();

	private List<int> btncnt = new List<int>
	{
		0,
		0,
		0,
		0
	};

	private List<int> answers = new List<int>
	{
		2,
		1,
		2,
		1
	};

	private bool isclear;

	private void Awake()
	{
		// btns and btncols are paired by index, so btns needs at least as many entries as btncols.
		for (int i = 0; i < btncols.Count; i++)
		{
			btnmarks.Add(btncols[i].GetComponent<SpriteController>());
			pushmarks.Add(btns[i].GetComponentInChildren<SpriteController>());
		}
	}

	public void OnBtn(int num)
	{
		AudioController.Play("Tenkey");
		btns[num].SetActive(true);
		ColorChange(num);
		CollDisable(num);
	}

	public void ReleaseBtn(int num)
	{
		btns[num].SetActive(false);
		BtnCheck();
	}

	private void ColorChange(int num)
	{
		btncnt[num]++;
		// The index wraps at the button's sprite count: with three sprites a button cycles 0, 1,
		// 2, 0. The same index drives both the button mark and its pressed mark.
		if (btncnt[num] >= btnmarks[num].sprite.Count)
		{
			btncnt[num] = 0;
		}
		btnmarks[num].ChangeNum(btncnt[num]);
		pushmarks[num].ChangeNum(btncnt[num]);
	}

	private void CollDisable(int num)
	{
		for (int i = 0; i < btncols.Count; i++)
		{
			if (i != num)
			{
				btncols[i].enabled = false;
			}
		}
	}

	private void BtnCheck()
	{
		if (!isclear)
		{
			// After the first match isclear stays set, so later releases neither re-check nor
			// re-enable the colliders.
			if (MyExtention.ListEqual(btncnt, answers))
			{
				AudioController.Play("Crear");
				for (int i = 0; i < btncols.Count; i++)
				{
					btncols[i].enabled = false;
				}
				isclear = true;
			}
			else
			{
				for (int j = 0; j < btncols.Count; j++)
				{
					btncols[j].enabled = true;
				}
			}
		}
	}
}
