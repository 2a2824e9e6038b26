/*
 * Turns passes through four trigger zones into candy growth. Leaving a zone named Col01 to Col04
 * counts only if it is not the zone last left. Every fourth counted exit raises sizecnt and passes
 * it to mana.CandySizeChange.
 */
using UnityEngine;

public class CandyMake : MonoBehaviour
{
	public Manager02 mana;

	private int colcnt;

	private int sizecnt;

	private bool iscol01;

	private bool iscol02;

	private bool iscol03;

	private bool iscol04;

	private void OnTriggerExit(Collider col)
	{
		// Only repeats are checked, not the order of exits. Leaving Col01, Col02, Col01, Col02
		// counts four and grows the candy, while leaving Col01 twice in a row counts once. sizecnt
		// is never reset.
		if (col.name == "Col01" && !iscol01)
		{
			iscol01 = true;
			iscol02 = false;
			iscol03 = false;
			iscol04 = false;
			colcnt++;
			if (colcnt == 4)
			{
				colcnt = 0;
				sizecnt++;
				mana.CandySizeChange(sizecnt);
			}
		}
		else if (col.name == "Col02" && !iscol02)
		{
			iscol01 = false;
			iscol02 = true;
			iscol03 = false;
			iscol04 = false;
			colcnt++;
			if (colcnt == 4)
			{
				colcnt = 0;
				sizecnt++;
				mana.CandySizeChange(sizecnt);
			}
		}
		else if (col.name == "Col03" && !iscol03)
		{
			iscol01 = false;
			iscol02 = false;
			iscol03 = true;
			iscol04 = false;
			colcnt++;
			if (colcnt == 4)
			{
				colcnt = 0;
				sizecnt++;
				mana.CandySizeChange(sizecnt);
			}
		}
		else if (col.name == "Col04" && !iscol04)
		{
			iscol01 = false;
			iscol02 = false;
			iscol03 = false;
			iscol04 = true;
			colcnt++;
			if (colcnt == 4)
			{
				colcnt = 0;
				sizecnt++;
				mana.CandySizeChange(sizecnt);
			}
		}
	}
}
