/*
 * Draws one row of the boss-detail player list: a teamer's name, attack count, AttackHp value, and
 * an icon from the hero config found by HeadId. The TeamerRole arrives either from the list
 * through UpdateItemVO or from SetShow, which redraws immediately.
 */
using UnityEngine;
using PureMVC.Interfaces;
using PureMVC.Patterns;


/// <summary>
/// boss
/// </summary>
public class BossPlayerItem :BaseItem
{
	UISprite iconSprite;
	UILabel nameLabel;
	UILabel atkLabel;
	UILabel countLabel;
	/// <summary>
	/// vo
	/// </summary>
	TeamerRole vo;

	public BossPlayerItem(GameObject go, object itemVO) : base(go, itemVO)
	{
	}
	
	protected override void InitStatic()
	{
		base.InitStatic();
		
		iconSprite = mTrans.Find("Icon").GetComponent<UISprite>();
		nameLabel = mTrans.Find("Label/Name").GetComponent<UILabel>();
		atkLabel = mTrans.Find("Label/ATK").GetComponent<UILabel>();
		countLabel = mTrans.Find("Label/Count").GetComponent<UILabel>();
	}	
	protected override void UpdateItemVO(object itemVO)
	{
		vo = itemVO as TeamerRole;
		
		base.UpdateItemVO(itemVO);
	}

	public void SetShow(TeamerRole teamerConfig)
	{
		vo = teamerConfig;
		// Calls Update directly, so the row redraws without going through the base VO path.
		Update();
	}

	
	public override void Update()
	{
		if (vo != null)
		{

			nameLabel.text = vo.RoleName;
			countLabel.text =vo.AttackNum.ToString();
			atkLabel.text = vo.AttackHp.ToString();
			// Looks up the hero config by HeadId on every Update, and its quality comes from the
			// teamer's QualityIndex.
			CardsConfig hero = UIDataManager.Instance.GetHeroBaseConfigByID(vo.HeadId);
			UITool.SetCardIcon(iconSprite, null, hero, vo.QualityIndex);
		}
	}
}
