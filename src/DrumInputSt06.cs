/*
 * Runs a six-tap drum sequence. Each tap made while the drumstick item is in use turns off all
 * drum colliders, records the drum index and shows that stick. A coroutine then hides the stick
 * and compares the recorded taps with a fixed answer once six have been collected. A match calls
 * DrumAfter on the stage manager. A mismatch clears the taps, shows a line of text and turns the
 * colliders back on for another try.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class DrumInputSt06 : MonoBehaviour
{
    public Manager06 mana;

    public List<GameObject> sticks;
    public List<Collider> cols;

    private List<int> taps = new List<int>();
    /// <summary>
    /// Expected drum index for each tap, in order. DrumCheck only compares once taps has this many
    /// entries.
    /// </summary>
    private List<int> answers = new List<int>{1,0,0,1,0,1};

    public void DrumInit()
    {
        if(taps!=null)
        {
            taps.Clear();
        }
    }

    public void OnDrumInput(int num)
    {
        if(mana.item.item_state.Contains("item_drumstick_u"))
        {
            AudioController.Play("taiko");//SEを鳴らす
            // The colliders stay off until DrumCheck turns them back on, so no second tap can be
            // recorded during the 0.3 s stick display.
            for(int i=0; i<cols.Count; i++)
            {
                cols[i].enabled = false;
            }
            taps.Add(num);//太鼓のリストに追加
            sticks[num].SetActive(true);//バチを表示
            mana.ui.tool.action.obj.SetActive(false);
            StartCoroutine(IDrumAfter(num));//コルーチン開始
        }
    }
    //太鼓アフター
    private IEnumerator IDrumAfter(int num)
    {
        yield return new WaitForSeconds(0.3f);
        sticks[num].SetActive(false);//バチを非表示
        mana.ui.tool.action.obj.SetActive(true);
        DrumCheck();//答えチェック
    }
    //答え合わせ
    private void DrumCheck()
    {
        if(taps.Count==answers.Count)
        {
            //答え合わせ(成功)
            if(MyExtention.ListEqual(taps,answers))
            {
                mana.DrumAfter();
            }
            //答え合わせ(失敗)
            else
            {
                taps.Clear();
                mana.UpscreenShow("Up_Text","upscreen",false);
                mana.TextShow("ステージ06セリフ",29);
                for(int i=0; i<cols.Count; i++)
                {
                    cols[i].enabled = true;
                }
            }
        }
        else
        {
            for(int i=0; i<cols.Count; i++)
            {
                cols[i].enabled = true;
            }
        }
    }
}
