/*
 * Shows up to six shared drop entries in slots. Call SetCardsInfo first, then Go. Clicking a slot
 * passes its entry to ShowCard.
 */
using System.Collections.Generic;

using UnityEngine;

public class DropCardsManager : MonoBehaviour
{
	public UIGrid MyUiGrid;
	public List<DropCardItem> Cards;
    public ShowFightCard ShowCard;

	void Start()
	{
        for (int i = 0; i < Cards.Count; i++)
		{
            // Sets onClick directly, replacing any handler already on the slot.
            UIEventListener.Get(Cards[i].gameObject).onClick = CardShow;
		}
	}

	public void CardShow(GameObject ob)
	{
        // The clicked object must carry a DropCardItem.
        DataSource.DropFightCard cardmes = ob.GetComponent<DropCardItem>().CardMs;
        ShowCard.Setup(cardmes);
	}

	public void SetCardsInfo()
	{
        for (int i = 0; i < Cards.Count; i++)
		{
            Cards[i].gameObject.SetActive(false);
		}

        for (int i = 0; i < DataSource.DropFightCards.Count; i++)
		{
            // Only indices 0–5 are filled, and Cards must hold at least that many slots.
            if (i > 5)
                break;

            DataSource.DropFightCard cardmes = DataSource.DropFightCards[i];
            Cards[i].Setup(cardmes);
		}
	}


	public void Go()
	{
        for (int i = 0; i < DataSource.DropFightCards.Count; i++)
		{
            if (i > 5)
                break;

            // Activation happens separately from filling so the grid reposition sees the final set
            // of visible slots.
            Cards[i].gameObject.SetActive(true);
		}

        MyUiGrid.repositionNow = true;
	}
}
