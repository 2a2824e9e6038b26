/*
 * Three-button lock. Each OnBtn press advances that button's sprite index and wraps to 0 at its
 * sprite count. When the indices match answers, every collider is disabled and mana.InputAfter is
 * called.
 */
using UnityEngine;
using System.Collections.Generic;

public class InputSt09 : MonoBehaviour
{
	public Manager09 mana;
	public List<GameObject> btns;
	List<Collider> cols = new List<Collider>();
	List<SpriteController> sprites = new List<SpriteController>();

	List<int> pushes = new List<int>{0,0,0};
	/// <summary>
	/// Target index for each button. For example, button 1 needs 3 presses and button 2 needs 9.
	/// </summary>
	List<int> answers = new List<int>{0,3,9};

	void Awake(){
		for (int i = 0; i < btns.Count; i++)
		{
			cols.Add(btns[i].GetComponent<Collider>());
			sprites.Add(btns[i].GetComponent<SpriteController>());
		}
	}

	public void OnBtn(int num){
		AudioController.Play("btn");
		pushes[num]++;
		if(pushes[num] >= sprites[num].sprite.Count){
			pushes[num] = 0;
		}
		sprites[num].ChangeNum(pushes[num]);
		BtnCheck();
	}

	void BtnCheck(){
		if(MyExtention.ListEqual(pushes,answers)){
			for (int i = 0; i < btns.Count; i++)
			{
				cols[i].enabled = false;
			}
			mana.InputAfter();
		}
	}
}
