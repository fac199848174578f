/*
 * Draws one grid cell of the card collection. InitStatic looks up optional child widgets and
 * leaves any it cannot find as null. Update builds a HeroConfig from the card's name and quality.
 * It uses that config to fill the icon, job, stars, lock and status labels. Unseen cards, with
 * CardSeen 0, get a dimmed icon and a hidden get-icon.
 */
using System.Collections.Generic;
using UnityEngine;

public class AtlasGridItem : BaseItem
{
	public CardItemConfig vo;
	private UILabel name;
	private GameObject detials;
	private UILabel LV;
	private List<UISprite> starList;
	private UISprite iconSprite;
	private UISprite lockSprite;
	public UISprite iconBg;
	private UISprite zhulingSprite;
	private UISprite zhulingBg;
	private UISprite jobSprite;
	private UISprite countrySprite;
	private UILabel label;
	public UISprite GetIcon;
	public UILabel label2;
	HeroConfig heroConfig;

	public AtlasGridItem(GameObject go, object itemVO)
		: base(go, itemVO)
	{
		// Disables the toggle; Update only syncs toggle.value while the toggle is enabled.
		toggleEnabled = false;
	}

	protected override void InitStatic()
	{
		base.InitStatic();
		// Each child is optional, and Update null-checks these fields before use.
		Transform trans = mTrans.Find("Icon");
		if (trans != null)
		{
			iconSprite = trans.GetComponent<UISprite>();
		}
		trans = mTrans.Find("Label");
		if (trans != null)
		{
			label = trans.GetComponent<UILabel>();
		}
		trans = mTrans.Find("Sprite_Job");
		if (trans != null)
		{
			jobSprite = trans.GetComponent<UISprite>();
		}
		trans = mTrans.Find("IconBg");
		if (trans != null)
		{
			iconBg = trans.GetComponent<UISprite>();
		}
		trans = mTrans.Find("Sprite_Zhuling");
		if (trans != null)
		{
			zhulingSprite = trans.GetComponent<UISprite>();
		}
		trans = mTrans.Find("ZhulingBg");
		trans = mTrans.Find("Sprite_Country");
		if (trans != null)
		{
			countrySprite = trans.GetComponent<UISprite>();
		}
		trans = mTrans.Find("Sprite_Lock");
		if (trans != null)
		{
			lockSprite = trans.GetComponent<UISprite>();
		}
		trans = mTrans.Find("Detials/Item1/LV");
		if (trans != null)
		{
			LV = trans.GetComponent<UILabel>();
		}
		trans = mTrans.Find("Detials/Item1/Name");
		if (trans != null)
		{
			name = trans.GetComponent<UILabel>();
		}
		trans = mTrans.Find("Detials/Item2");
		if (trans != null)
		{
			starList = new List<UISprite>();
			// When Item2 exists, it must hold children named Star0 to Star4.
			for ( int i = 0; i < 5; i++ )
			{
				starList.Add( trans.Find("Star" + i.ToString()).GetComponent<UISprite>( ) );
			}
		}
		trans = mTrans.Find("Detials");
		if (trans != null)
		{
			detials = mTrans.gameObject;
		}
		trans = mTrans.Find("GetIcon");
		if (trans != null)
		{
			GetIcon = trans.GetComponent<UISprite>();
		}
		trans = mTrans.Find("Label2");
		if (trans != null)
		{
			label2 = trans.GetComponent<UILabel>();
		}
	}

	protected override void UpdateItemVO(object itemVO)
	{
		// A value that is not a CardItemConfig leaves vo null, and Update then does nothing.
		vo = itemVO as CardItemConfig;
		base.UpdateItemVO(itemVO);
	}

	public override void Update()
	{
		if (vo != null)
		{
			// Builds a full HeroConfig from the base config for this name at the card's own
			// quality, so icons and stars reflect that quality.
			CardsConfig cardConfig = UIDataManager.Instance.GetHeroBaseConfigByName(vo.Name);
			HeroSimpleConfig simConfig = cardConfig.CardsToSimple();
			simConfig.Quality = vo.Quality;
			heroConfig = simConfig.GetHeroConfigFromSimple(true);
			if (vo.Quality < 0)
			{
				vo.Quality = 0;
			}
			CardsQualityDataConfig quality = heroConfig.LvData;
			if (name != null)
			{
				name.text = vo.Name.ToString();
			}
			if (quality == null)
			{
				Log.Cly(heroConfig.Name + " 的配置出错,找不到品质:" + vo.Quality);
				return;
			}
			// When quality is missing this is logged above and the update stops there.
			UITool.SetCardIcon(iconSprite, iconBg, heroConfig.Name, quality.Quality);
			if (iconSprite != null)
			{
				// Seen cards are white; unseen ones (CardSeen 0) are dimmed grey.
				iconSprite.color = vo.CardSeen != 0 ? Color.white : Color.grey * 0.9f;
			}
			if (jobSprite != null)
			{
				jobSprite.alpha = 1;
				jobSprite.spriteName = "jobShort" + heroConfig.Character;
			}
			if (zhulingBg != null)
			{
				zhulingBg.alpha = 1;
			}
			if (zhulingSprite != null)
			{
				zhulingSprite.alpha = 1;
				// A non-zero ZhuLingShow in the base data overrides the hero's own level. Both map
				// to sprite index value + 1, e.g. ZhuLingShow 2 gives "zhuling3".
				if (heroConfig.BaseData.ZhuLingShow == 0)
				{
					zhulingSprite.spriteName = "zhuling" + (heroConfig.ZhuLingLevel + 1);
				}
				else
				{
					zhulingSprite.spriteName = "zhuling" + (heroConfig.BaseData.ZhuLingShow + 1);
				}
			}

			int level = quality.Quality;
			// Two quality levels fill one star, and an even level adds a star0 at position
			// colorIndex. Quality 4 gives colorIndex 2: stars 0 and 1 are star1, star 2 is star0,
			// and stars 3 and 4 are blank. Quality 5 gives colorIndex 3: stars 0 to 2 are star1,
			// and star 3 is blank because 5 is odd.
			int colorIndex = (level + 1) / 2;
            if ( starList != null )
            {
                starList[0].spriteName = "star1";
                starList[0].alpha = 1;
                for ( int li = 1; li < 5; li++ )
                {
                    starList[li].alpha = 1;
                    if ( li < colorIndex ){
                        starList[li].spriteName = "star1";
                    }
                    else if ( li == colorIndex && level % 2 ==0 ){
                        starList[li].spriteName = "star0";
                    }
                    else{
                        starList[li].spriteName = string.Empty;
                    }
                }
            }   
			if (label != null)
			{
				label.text = heroConfig.tips;
			}
			if (lockSprite != null)
			{
				// The lock shows only for a locked hero.
				lockSprite.alpha = heroConfig.Locked ? 1 : 0;
			}
			if (GetIcon != null)
			{
				GetIcon.alpha = vo.CardSeen == 0 ? 0 : 1;
			}
			// IsShow 1 clears the second label; any other value shows the placeholder text.
			if (vo.IsShow == 1)
			{
				label2.text = string.Empty;
			}
			else
			{
				label2.text = "敬请期待";
			}
			if (toggle != null && toggle.enabled)
			{
				toggle.value = heroConfig.isSelected;
			}
		}
	}
}
