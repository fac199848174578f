/*
 * Fills one reward tile. The atlas follows type (1 hero, 2 equipment), a count label shows only
 * above 1, and quality sets the colour of the glow and the background.
 */
using UnityEngine;
using System.Collections.Generic;

public class ZhuangBeiItem : MonoBehaviour {

    public UISprite UiSprite;
    public UILabel UiLabel;
    public UITexture UiTexture;
    public UISprite UiSpriteBg;
    public UIAtlas HeroAtlas;
    public UIAtlas EquipAtlas;
    public GameObject Suipian;
    public UILabel ItemCount;

    public List<Color> QulityColors=new List<Color>();

    public void SetMyItem(string itemId,string itemName,int itemQulity,int type,bool buipian,int count)
    {
        switch(type)
        {
            case 1:
                UiSprite.atlas = HeroAtlas;
                break;
            case 2:
                UiSprite.atlas = EquipAtlas;
                break;
        }
       
        if (count > 1)
        {
            ItemCount.gameObject.SetActive(true);
            ItemCount.text = count.ToString();
        }
        else
        {
            ItemCount.gameObject.SetActive(false);
        }
        Suipian.SetActive(buipian);
        UiSprite.spriteName = itemId;
        UiLabel.text = itemName;
        // Quality 3 and above shows the glow. itemQulity indexes QulityColors, so it must be below
        // the list's length.
        ShowGuang(itemQulity >= 3);
        UiTexture.color = QulityColors[itemQulity];
        UiSpriteBg.color = QulityColors[itemQulity];
    }

    public void ShowGuang(bool bshow)
    {
        UiTexture.gameObject.SetActive(bshow);
    }
	
}
