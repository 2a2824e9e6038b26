/*
 * Runs a four-entry code lock: each button press steps that button's displayed digit, and once
 * every entry matches the fixed answer list, the buttons are disabled and control passes to
 * Manager03.TenkeyAfter.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

public class InputSt03 : MonoBehaviour
{
    public List<Collider> btncols;

    /// <summary>
    /// Filled in Awake in btncols order, so the same index selects a button's collider, its mark
    /// and its entry in pushes.
    /// </summary>
    List<SpriteController> btnmarks = new List<SpriteController>();
    List<int> pushes = new List<int>() {0,0,0,0 };
    List<int> answers = new List<int>() { 2,5,4,6 };
    public Manager03 mana;

    void Awake()
    {
        for (int i = 0; i < btncols.Count; i++)
        {
            btnmarks.Add(btncols[i].GetComponent<SpriteController>());
        }

    }

    public void OnBtn(int num)
    {
        AudioController.Play("btn");
        pushes[num]++;

        // Wraps to 0 once the count reaches the mark's sprite count. For example, with 10 sprites
        // the values run 0 to 9 and then back to 0.
        if (pushes[num] >= btnmarks[num].sprite.Count)
        {
            pushes[num] = 0;
        }

        btnmarks[num].ChangeNum(pushes[num]);
        BtnCheck();
    }

    void BtnCheck()
    {
        if (MyExtention.ListEqual(pushes, answers))
        {
            AudioController.Play("open");
            for (int i = 0; i < btncols.Count; i++)
            {
                // Turning the colliders off stops further presses from changing the solved code.
                btncols[i].enabled = false;
            }
            mana.TenkeyAfter();
        }
    }
}
