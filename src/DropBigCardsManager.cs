/*
 * Hides all big-card slots, then shows one slot for each shared drop entry, at most four, and
 * repositions the grid.
 */
using UnityEngine;
using System.Collections.Generic;

public class DropBigCardsManager : MonoBehaviour
{
    public UIGrid MyUiGrid;
    public List<CardMsLoad> CardsMsLoads;

    public void SetCardsInfo()
	{
        for (int i = 0; i < CardsMsLoads.Count; i++)
		{
            CardsMsLoads[i].gameObject.SetActive(false);
		}

        for (int i = 0; i < DataSource.DropFightCards.Count; i++)
		{
            // Only indices 0–3 count, so any drops past the fourth are ignored.
            if (i > 3)
                break;

            DataSource.DropFightCard cardmes = DataSource.DropFightCards[i];
		}
	}


    public void Go()
	{
        for (int i = 0; i < DataSource.DropFightCards.Count; i++)
		{
            if (i > 3)
                break;

            // CardsMsLoads needs at least as many slots as the drops shown, up to four, or this
            // index goes out of range.
            CardsMsLoads[i].gameObject.SetActive(true);
		}

        // Repositioning after the activations lets the grid lay out only the slots that are now
        // visible.
        MyUiGrid.repositionNow = true;
	}

	public void Close()
	{
        for (int i = 0; i < CardsMsLoads.Count; i++)
		{
            if (NGUITools.GetActive(CardsMsLoads[i].gameObject))
                NGUITools.SetActive(CardsMsLoads[i].gameObject, false);
		}
	}
}
