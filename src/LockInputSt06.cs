/*
 * A three-dial lock. Each press advances that dial's counter, wrapping at its sprite frame count,
 * and shows the matching frame. Once the counters read 7, 3, 4, the buttons are turned off and
 * Manager06.LockAfter runs.
 */
using UnityEngine;
using System.Collections.Generic;

public class LockInputSt06 : MonoBehaviour
{
    public Manager06 mana;
    public List<Collider> btncols;

    private List<SpriteController> btnmarks = new List<SpriteController>();
    private List<int> pushes = new List<int>{0,0,0};//初期値
    private List<int> answers = new List<int>{7,3,4};//正解

    private void Awake()
    {
        //sprit制御スイッチ処理
        for(int i=0; i<btncols.Count; i++)
        {
            // btnmarks shares its indices with btncols, so the num passed to OnBtn must be valid
            // for both lists.
            btnmarks.Add(btncols[i].GetComponent<SpriteController>());
        }
    }

    public void OnBtn(int num)
    {
        AudioController.Play("btn");
        pushes[num]++;
        //sprit制御
        if(pushes[num]>=btnmarks[num].sprite.Count)
        {
            pushes[num] = 0;
        }
        btnmarks[num].ChangeNum(pushes[num]);
        BtnCheck();
    }

    private void BtnCheck()
    {
        //答え合わせ(成功)
        if(MyExtention.ListEqual(pushes,answers))
        {
            for(int i=0; i<btncols.Count; i++)
            {
                btncols[i].enabled = false;
            }
            mana.LockAfter();
        }
    }
}
