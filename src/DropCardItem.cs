/*
 * A clickable drop slot holding a hero icon and a fragment marker.
 */
using UnityEngine;

public class DropCardItem : MonoBehaviour
{
    public bool IsCard = false;
    public UITexture HeroIcon;
    public GameObject Frag;
    /// <summary>
    /// DropCardsManager.CardShow reads this entry when the slot is clicked.
    /// </summary>
    public DataSource.DropFightCard CardMs;
    public void Setup( DataSource.DropFightCard  info )
    {
    }
}
