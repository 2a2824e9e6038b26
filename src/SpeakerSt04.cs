/*
 * A four-digit keypad. Each press cycles one digit through its mark sprites, and input is held off
 * for 0.1 s while the pressed button is hidden. When every digit matches the stored answer, the
 * colliders stay off and Manager04.SpeakerAfter is called.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SpeakerSt04 : MonoBehaviour {
	[SerializeField] public Manager04 mana;
	[SerializeField] public List<GameObject> btns = new List<GameObject>();
	[SerializeField] public List<SpriteController> marks = new List<SpriteController>();

	private List<int> pushes = new List<int>() { 0,0,0,0};
	private List<int> answers = new List<int>() {4,7,8,3};

	// ボタン押した
	public void OnBtn(int num)
	{
		AudioController.Play("btn");
		btns[num].SetActive(false);
		// The digit wraps to 0 at the mark's sprite count; with 10 sprites a digit goes 9 → 0.
		pushes[num]++;
		if (pushes[num] >= marks[num].sprite.Count)
		{
			pushes[num] = 0;
		}
		marks[num].ChangeNum(pushes[num]);
		// All colliders go off until IBtnPush rechecks, so a second press cannot land during the
		// 0.1 s press animation.
		ColDisable();
		StartCoroutine(IBtnPush(num));
	}

	private IEnumerator IBtnPush(int num)
	{
		yield return new WaitForSeconds(0.1f);
		btns[num].SetActive(true);
		BtnCheck();
	}

	// 一旦当たり判定を消す
	private void ColDisable()
	{
		for (int i = 0; i < btns.Count; i++)
		{
			btns[i].GetComponent<Collider>().enabled = false;
		}
	}

	// ボタンをチェックする
	private void BtnCheck()
	{
		if (MyExtention.ListEqual(pushes,answers))
		{
			for (int i = 0; i < btns.Count; i++)
			{
				btns[i].GetComponent<Collider>().enabled = false;
			}
			mana.SpeakerAfter();
		}
		else
		{
			for (int i = 0; i < btns.Count; i++)
			{
				btns[i].GetComponent<Collider>().enabled = true;
			}
		}
	}
}
