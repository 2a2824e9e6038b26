/*
 * Five buttons each cycle a counter through their SpriteController frames. After every press, the
 * counters are compared with a fixed code. On a match, every button collider is turned off and
 * Manager08.TenkeyAfter is called.
 */
using UnityEngine;
using System.Collections.Generic;

public class InputSt08 : MonoBehaviour
{
    public Manager08 mana;
    public List<GameObject> btns;

    private List<Collider> cols = new List<Collider>();
    private List<SpriteController> sprites = new List<SpriteController>();
    private List<int> pushes = new List<int>{0,0,0,0,0};//ボタン押した回数
    private List<int> answers = new List<int>{9,3,3,1,3};//正解

    private void Awake()
    {
        for(int i=0; i<btns.Count; i++)
        {
            cols.Add(btns[i].GetComponent<Collider>());
            sprites.Add(btns[i].GetComponent<SpriteController>());
        }
    }

    public void OnBtn(int num)
    {
        AudioController.Play("btn");
        pushes[num]++;
        // Wraps around. With a 10-frame sprite, a counter at 9 becomes 10 and is reset to 0, so
        // each counter stays a valid frame index.
        if(pushes[num]>=sprites[num].sprite.Count)
        {
            pushes[num] = 0;
        }
        sprites[num].ChangeNum(pushes[num]);

        BtnCheck();
    }

    private void BtnCheck()
    {
        //答え合わせ(成功)
        if(MyExtention.ListEqual(pushes,answers))
        {
            for(int i=0; i<btns.Count; i++)
            {
                cols[i].enabled = false;
            }
            mana.TenkeyAfter();
        }
    }
}
