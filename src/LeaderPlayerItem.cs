/*
 * Draws one row of the leader list: a hero's name, level, card icon and captain-skill text.
 * InitStatic needs every named child, and Update fills them from the HeroConfig value while
 * clearing the tips and relation labels.
 */
using UnityEngine;

public class LeaderPlayerItem : BaseItem
{
    private UILabel name;
    private UILabel skillDetail;
    private UILabel cardLevel;
    private UILabel level;
    private UILabel tips;
    private UILabel relation;
    private CardGridItem cardGrid;
    HeroConfig vo;

    public LeaderPlayerItem(GameObject go, object itemVO)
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
        tips = mTrans.Find("Label_Tips").GetComponent<UILabel>();
        relation = mTrans.Find("Label_Guild").GetComponent<UILabel>();
    }

    protected override void UpdateItemVO(object itemVO)
    {
        // A value that is not a HeroConfig leaves vo null, and Update then does nothing.
        vo = itemVO as HeroConfig;
        base.UpdateItemVO(itemVO);
    }

    public override void Update()
    {
        if (vo != null)
        {
            HeroConfig config = vo;
            this.name.text = vo.Name;
            level.text = "Lv." + vo.Level.ToString();
            cardLevel.text = "Lv." + config.Level.ToString();
            tips.text = string.Empty;
            relation.text = string.Empty;
            // The embedded card icon cell is redrawn with the same hero.
            cardGrid.ResetItemVO(config);
            CardsQualityDataConfig quality = config.LvData;
            if (config.LvData.SkillCaptain != null)
            {
                int skillQuality = config.LvData.SkillCaptain.Quality;
                int value1 = config.LvData.SkillCaptain.Value1;
                int value2 = config.LvData.SkillCaptain.Value2;
                // The description gets both values when both are non-zero, otherwise the non-zero
                // one, e.g. Value1 0 and Value2 15 formats with 15.
                int value = value1 != 0 ? value1 : value2;
                string descTxt = UITool.GetSkillCaptainDesc(config.Name);
                if (value1 != 0 && value2 != 0)
                {
                    skillDetail.text = string.Format(descTxt, value1, value2);
                }
                else
                {
                    skillDetail.text = string.Format(descTxt, value);
                }
            }
            else
            {
                // A hero without a captain skill gets an empty skill text.
                skillDetail.text = string.Empty;
            }
        }
    }

}
