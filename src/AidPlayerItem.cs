/*
 * Fills one list row from a FriendInfo: the nick, the level and a friend tag, then the head hero's
 * card, card level and captain-skill text. UpdateItemVO stores the entry before base.UpdateItemVO
 * calls Update, so Update reads the new entry. A null entry leaves the labels as they were.
 */
using UnityEngine;

/// <summary>
/// One player offering a helper hero: the head hero with its captain skill, the player's name and
/// level, and whether the player is a friend.
/// </summary>
public class AidPlayerItem : BaseItem
{
    private UILabel name;
    private UILabel skillDetail;
    private UILabel cardLevel;
    private UILabel level;
    private UILabel relation;
    private CardGridItem cardGrid;
    FriendInfo vo;

    public AidPlayerItem(GameObject go, object itemVO)
        : base(go, itemVO)
    {
    }

    protected override void InitStatic()
    {
        base.InitStatic();
        cardGrid = new CardGridItem(mTrans.Find("Icon").gameObject, null);
        name = mTrans.Find("Label_Name").GetComponent<UILabel>();
        skillDetail = mTrans.Find("Label_Skill").GetComponent<UILabel>();
        cardLevel = mTrans.Find("Label").GetComponent<UILabel>();
        level = mTrans.Find("Label_Level").GetComponent<UILabel>();
        relation = mTrans.Find("Label_Guild").GetComponent<UILabel>();
    }

    protected override void UpdateItemVO(object itemVO)
    {
        vo = itemVO as FriendInfo;
        base.UpdateItemVO(itemVO);
    }

    public override void Update()
    {
        if (vo == null)
        {
            return;
        }
        name.text = vo.Nick;
        level.text = "Lv." + vo.Level;
        // A relation of 1 marks a friend; any other value blanks the tag.
        relation.text = vo.relation == 1 ? "好友" : string.Empty;
        // With no head hero the config is null, but the card is still reset with null so it
        // clears, and the level and skill labels are blanked.
        HeroConfig config = vo.HeadHero != null ? vo.HeadHero.GetHeroConfigFromSimple(false, vo.TalentLevel) : null;
        cardGrid.ResetItemVO(config);
        if (config == null)
        {
            cardLevel.text = string.Empty;
            skillDetail.text = string.Empty;
            return;
        }
        cardLevel.text = "Lv." + config.Level;
        if (config.LvData.SkillCaptain != null)
        {
            int value1 = config.LvData.SkillCaptain.Value1;
            int value2 = config.LvData.SkillCaptain.Value2;
            string descTxt = UITool.GetSkillCaptainDesc(config.Name);
            // Both values are formatted when both are nonzero; otherwise only the nonzero one is.
            // For example, Value1 0 and Value2 15 format with 15 alone, and two zeros format with
            // 0.
            skillDetail.text = value1 != 0 && value2 != 0
                ? string.Format(descTxt, value1, value2)
                : string.Format(descTxt, value1 != 0 ? value1 : value2);
        }
        else
        {
            skillDetail.text = string.Empty;
        }
    }
}
