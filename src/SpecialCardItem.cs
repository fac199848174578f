/*
 * Handles one special card entry. On click it looks up the card's base config by the label text,
 * raises a simple copy to its top level index, and opens the card detail on the atlas tab.
 */
using UnityEngine;

public class SpecialCardItem : MonoBehaviour
{
    public Transform m_Transform;
    public UISprite Logo;
    public UISprite Country;
    public UILabel CardName;
    public UISprite CardFrame;
    public int quality = 0;
    // Use this for initialization
    void Awake()
    {
        m_Transform = transform;
       
    }
    void Start()
    {
        Log.Cly(CardName.text + "   CardName.text", string.Empty);
        MouseClickEvent.Get(gameObject, 1).onClick = ClickHander;
    }

    void ClickHander(GameObject source)
    {
        Log.Cly(CardName.text + "  qualt:" + quality + "   CardName.text", string.Empty);
        CardsConfig selectConfig = UIDataManager.Instance.GetHeroBaseConfigByName(CardName.text);
        HeroSimpleConfig heroSimpleData = selectConfig.CardsToSimple();
        // Quality becomes the last level index, so a card with four level entries opens at quality
        // 3.
        heroSimpleData.Quality = selectConfig.LvData.Count - 1;
        UITool.ShowCardDetail(heroSimpleData.GetHeroConfigFromSimple(true),CardAttributelView.Tab.Atlas);
    }
}
