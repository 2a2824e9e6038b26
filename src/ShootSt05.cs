/*
 * A cork-gun prize game. Each prize tap made while the close-up is open uses one cork and records
 * the prize index. It then plays a timed gun, aim, flash and prize animation, with the tools
 * hidden and input blocked until ShootCheck runs. Before the stage is cleared, five shots are
 * compared with a fixed order: a match calls ShootAfter, a miss calls ShootMiss. After clearing,
 * shots instead go toward a collection reward that needs five hits on index 10. That reward is
 * skipped once its PlayerPrefs key exists or it has been earned.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ShootSt05 : MonoBehaviour
{
    public Manager05 mana;

    public GameObject leftgun;
    public GameObject rightgun;
    public List<GameObject> corks;
    public List<Animator> prizes;
    public List<TweenPosition> aims;
    public List<GameObject> shootsefe;

    private List<int> shoots = new List<int>();//コルク銃のリスト
    private List<int> collecs = new List<int>();//プレゼントのリスト
    private List<int> answers = new List<int>{3,8,7,1,5};//プレゼント(3,8,7,1,5)
    private List<int> collecans = new List<int>{10,10,10,10,10};//プレゼント(専用銃)
    private int shootcnt;

    private bool shoflg;
    private bool isclear;
    private bool iscollec;

    /// <summary>
    /// shootcnt picks the next cork to hide, so it must start at 0 for each run. The collection
    /// flag is taken from PlayerPrefs here.
    /// </summary>
    public void ShootInit()
    {
        if(PlayerPrefs.HasKey("男面03"))
        {
            iscollec = true;
        }

        for(int i=0; i<corks.Count; i++)
        {
            corks[i].SetActive(true);
        }
        shootcnt = 0;
        shoots.Clear();
        collecs.Clear();
    }

    public void OnPrize(int num)
    {
        // Prize taps outside the cork-shoot close-up only show a line, and only while the
        // collection is unearned.
        if(mana.up_corkshoot.activeSelf)
        {
            if(!isclear)
            {
                corks[shootcnt].SetActive(false);
                shootcnt++;
                shoots.Add(num);
                mana.ui.tool.top.obj.SetActive(false);
                mana.ui.tool.action.obj.SetActive(false);
                mana.up_screen.blocker.SetActive(true);
                StartCoroutine(IPrizeShoot(num));
            }
            else if(!iscollec)
            {
                corks[shootcnt].SetActive(false);
                shootcnt++;
                collecs.Add(num);
                mana.ui.tool.top.obj.SetActive(false);
                mana.ui.tool.action.obj.SetActive(false);
                mana.up_screen.blocker.SetActive(true);
                StartCoroutine(IPrizeShoot(num));
            }
        }
        else
        {
            if(!iscollec)
            {
                mana.TextShow("ステージ05セリフ", 20);
            }
        }
    }

    private IEnumerator IPrizeShoot(int num)
    {
        yield return new WaitForSeconds(0.2f);
        // Indices 0, 1, 5, 6 and 10 use the left gun; all others use the right gun.
        if(num==0 || num==1 || num==5 || num==6 || num==10)
        {
            leftgun.SetActive(true);
        }
        else
        {
            rightgun.SetActive(true);
        }
        // Index 10 reuses aim and flash slot 5 while still playing prizes[10].
        if(num!=10)
        {
            //通常射撃
            aims[num].gameObject.SetActive(true);
            aims[num].ResetToBeginning();
            aims[num].PlayForward();
        }
        else
        {
            //答え射撃
            aims[5].gameObject.SetActive(true);
            aims[5].ResetToBeginning();
            aims[5].PlayForward();
        }
        yield return new WaitForSeconds(1.0f);
        if(num!=10)
        {
            //通常射撃
            AudioController.Play("shoot");
            shootsefe[num].SetActive(true);
        }
        else
        {
            //答え射撃
            AudioController.Play("shoot");
            shootsefe[5].SetActive(true);
        }
        yield return new WaitForSeconds(0.3f);
        if(num!=10)
        {
            shootsefe[num].SetActive(false);
            aims[num].gameObject.SetActive(false);
        }
        else
        {
            //答え射撃
            shootsefe[5].SetActive(false);
            aims[5].gameObject.SetActive(false);
        }
        
        prizes[num].Play("move");
        yield return new WaitForSeconds(0.5f);
        //答えチェック
        ShootCheck();
    }

    /// <summary>
    /// With fewer shots than answers, the guns are hidden and input is restored for the next shot.
    /// With a full set, the list is compared: for example, taps 3,8,7,1,5 call ShootAfter, while
    /// 3,8,7,5,1 call ShootMiss. ShootMiss is left to restore the tools and blocker.
    /// </summary>
    private void ShootCheck()
    {
        if(!isclear)
        {
            if(shoots.Count==answers.Count)
            {
                //答え合わせ(成功)
                if(MyExtention.ListEqual(shoots,answers))
                {
                    leftgun.SetActive(false);
                    rightgun.SetActive(false);
                    isclear = true;
                    mana.ShootAfter();
                }
                //答え合わせ(失敗)
                else
                {
                    leftgun.SetActive(false);
                    rightgun.SetActive(false);
                    mana.ShootMiss();
                }
            }
            else
            {
                leftgun.SetActive(false);
                rightgun.SetActive(false);
                mana.ui.tool.top.obj.SetActive(true);
                mana.ui.tool.action.obj.SetActive(true);
                mana.up_screen.blocker.SetActive(false);
            }
        }
        //コレクション
        else if(collecs.Count==collecans.Count)
        {
            //答え合わせ(成功)
            if(MyExtention.ListEqual(collecs,collecans))
            {
                leftgun.SetActive(false);
                rightgun.SetActive(false);
                iscollec = true;
                mana.CollecShootOk();
            }
            //答え合わせ(失敗)
            else
            {
                leftgun.SetActive(false);
                rightgun.SetActive(false);
                mana.ShootMiss();
            }
        }
        else
        {
            leftgun.SetActive(false);
            rightgun.SetActive(false);
            mana.ui.tool.top.obj.SetActive(true);
            mana.ui.tool.action.obj.SetActive(true);
            mana.up_screen.blocker.SetActive(false);
        }
    }
}
