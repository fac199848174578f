/*
 * Fills the fragment-combine panel for a hero: stats, fragment progress, skill descriptions and a
 * count of the player's fragment named 万能碎片. InitStatic caches the widgets under mTrans, mostly
 * below ClipView/Panel, and every path must exist. Set writes each label from the HeroConfig,
 * replaces the static Compound_Num with the hero's CombineCount, then finds that fragment record
 * and calls SetWannengCount. Setting debrisCount redraws debrisLabel using Compound_Num as it
 * stands at that moment. Assigning it before Set therefore shows the previous hero's total.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 碎片合成界面.
/// </summary>
public class DebrisCardDetailView : BaseView
{
    /// <summary>
    /// 铸灵效果.
    /// </summary>
    public ZhuLingBuff buff;

    #region 静态组件

    /// <summary>
    /// 角色名.
    /// </summary>
    private UILabel nameLabel;

    /// <summary>
    /// 职业.
    /// </summary>
    private UILabel jobLabel2;

    /// <summary>
    /// 等级.
    /// </summary>
    private UILabel lvLabel;

    /// <summary>
    /// 阵营.
    /// </summary>
    private UILabel jobLabel;

    /// <summary>
    /// 攻击.
    /// </summary>
    private UILabel attackLabel;

    /// <summary>
    /// 暴击.
    /// </summary>
    private UILabel critLabel;

    /// <summary>
    /// 攻击速度.
    /// </summary>
    private UILabel attackSpeedLabel;

    /// <summary>
    /// 生命.
    /// </summary>
    private UILabel hpLabel;

    /// <summary>
    /// 碎片.
    /// </summary>
    private UILabel debrisLabel;

    /// <summary>
    /// 主技能名字.
    /// </summary>
    private UILabel skillNameLabel;

    /// <summary>
    /// 技能描述0.
    /// </summary>
    private UILabel skillDetailLabel0;

    /// <summary>
    /// 技能描述1.
    /// </summary>
    private UILabel skillDetailLabel1;

    /// <summary>
    /// 技能描述2.
    /// </summary>
    private UILabel skillDetailLabel2;

    /// <summary>
    /// 技能描述3.
    /// </summary>
    private UILabel skillDetailLabel3;

    #endregion

    /// <summary>
    /// 文本显示
    /// </summary>
    public UILabel suipianLab;

    public UILabel MethodLab;
    public UILabel DefenseLab;

    public SkeletonAnimation CardSke;
    public FragmentConfig fragConfig;
    public FragmentSimpleConfig wannengConig;
    /// <summary>
    /// This field is static and so shared by every instance. It starts at 15 and is overwritten by
    /// each Set.
    /// </summary>
    public static int Compound_Num = 15;

    public int debrisCount
    {
        get { return _debrisCount; }
        // The setter redraws the label immediately. For example, 7 with Compound_Num 20 shows 7/20
        // inside NGUI green colour markup.
        set
        {
            _debrisCount = value;
            this.debrisLabel.text = string.Format("碎片：[32CD32]{0}/{1}[-]", _debrisCount, Compound_Num);
        }
    }

    private int _debrisCount;


    public int wannengSuipanCount;

    public void SetWannengCount()
    {
        // A null wannengConig, meaning no such fragment was found, shows 0.
        wannengSuipanCount = wannengConig != null ? wannengConig.Count : 0;
        suipianLab.text = "万能碎片:" + wannengSuipanCount;
    }

    public DebrisCardDetailView(GameObject go)
        : base(go)
    {
    }

    /// <summary>
    /// 初始化静态
    /// </summary>
    protected override void InitStatic()
    {
        // Components are fetched without null checks, so the prefab must contain every path used
        // here.
        this.buff = mTrans.Find("ZhuLing").GetComponent<ZhuLingBuff>();
        this.CardSke = mTrans.Find("HeChengSke").GetComponent<SkeletonAnimation>();
        Transform panel = this.mTrans.Find("ClipView/Panel");
        this.jobLabel2 = panel.Find("Hero/Name/Job").GetComponent<UILabel>();
        this.lvLabel = panel.Find("Hero/Name/Lv").GetComponent<UILabel>();
        this.nameLabel = panel.Find("Hero/Name/Name").GetComponent<UILabel>();
        this.jobLabel = panel.Find("Hero/Job/Label").GetComponent<UILabel>();
        this.attackLabel = panel.Find("Hero/Attack/Label").GetComponent<UILabel>();
        this.attackSpeedLabel = panel.Find("Hero/AttackSpeed/Label").GetComponent<UILabel>();
        this.hpLabel = panel.Find("Hero/HP/Label").GetComponent<UILabel>();
        this.debrisLabel = panel.Find("Hero/Debris/Label").GetComponent<UILabel>();
        DefenseLab = panel.Find("Hero/Defense/Label").GetComponent<UILabel>();
        MethodLab = panel.Find("Hero/Method/Label").GetComponent<UILabel>();

        this.skillDetailLabel0 = panel.Find("Skill/MajorSkill/Detail/Label").GetComponent<UILabel>();
        this.skillDetailLabel1 = panel.Find("Skill/LeaderSkill/Detail/Label").GetComponent<UILabel>();
        this.skillDetailLabel2 = panel.Find("Skill/AssistSkill/Detail/Label").GetComponent<UILabel>();
        this.skillDetailLabel3 = panel.Find("Skill/TeamSkill/Detail/Label").GetComponent<UILabel>();
        this.suipianLab = panel.Find("Hero/All-purposeDebris/Label").GetComponent<UILabel>();
    }

    /// <summary>
    /// 设置.
    /// </summary>
    /// <param name="vo">英雄数据.</param>
    public void Set(HeroConfig vo)
    {
        if (vo == null)
        {
            return;
        }

        CardsQualityDataConfig levelData = vo.LvData;
        // Level 0 is displayed as 1 without changing vo.
        string level = vo.Level == 0 ? "1" : vo.Level.ToString();
        this.lvLabel.text = "Lv." + level;

        this.nameLabel.text = vo.Name;   
        // Both indices are clamped into their arrays. Character is used as-is, while Country is
        // 1-based, so Country 1 maps to CountrySign[0]. Out-of-range values fall to the first or
        // last entry.
        this.jobLabel2.text = Language.JobSign[Mathf.Clamp(vo.Character, 0, Language.JobSign.Length - 1)];
        this.jobLabel.text = Language.CountrySign[Mathf.Clamp(vo.Country - 1, 0, Language.CountrySign.Length - 1)];
        this.attackLabel.text = "攻击：" + vo.GetAtkData();

        // Attack time is truncated to whole seconds, so 1.8 shows as 1.
        this.attackSpeedLabel.text = "攻速：" + (int) (vo.CardsBattle.AttackTime) + "秒";
        // HP is base Life plus Level times LifeInit, then truncated. For example, Life 500, Level
        // 10 and LifeInit 30 give 800.
        this.hpLabel.text = "生命：" + ((int) (vo.CardsBattle.Life + vo.Level * levelData.LifeInit));
        this.MethodLab.text = "法强：" + ((int)vo.CardsBattle.Method);
        this.DefenseLab.text = "防御：" + ((int)vo.CardsBattle.Defense);
        // A fragment config must exist for vo.Name, because CombineCount is read from it directly.
        // From here on, Compound_Num follows this hero.
        fragConfig = UIDataManager.Instance.GetFragmentConfigByName(vo.Name);
        Compound_Num = fragConfig.CombineCount;

        // Each skill block passes up to three values into the {0} to {2} slots of its description,
        // with 0 for any missing value. A one-value list fills {0} and puts zeros in the rest.
        if (vo.LvData.SkillKill != null)
        {
            List<int> values = vo.GetSkillKillData();
            if (values == null)
            {
                values = new List<int>();
            }

            this.skillDetailLabel0.text = string.Format(vo.LvData.SkillKill.Desc, values.Count > 0 ? values[0] : 0,
                values.Count > 1 ? values[1] : 0, values.Count > 2 ? values[2] : 0);
        }
        else
        {
            this.skillDetailLabel0.text = string.Empty;
        }

        if (vo.LvData.SkillCaptain != null)
        {
            List<int> values = vo.GetSkillCaptionData();
            if (values == null)
            {
                values = new List<int>();
            }

            // The captain and vice texts come from UITool by hero name, while the main skill uses
            // its own config Desc.
            this.skillDetailLabel1.text = string.Format(UITool.GetSkillCaptainDesc(vo.Name),
                values.Count > 0 ? values[0] : 0, values.Count > 1 ? values[1] : 0,
                values.Count > 2 ? values[2] : 0);
        }
        else
        {
            this.skillDetailLabel1.text = string.Empty;
        }

        if (vo.LvData.SkillVice != null)
        {
            List<int> values = vo.GetSkillViceData();
            if (values == null)
            {
                values = new List<int>();
            }

            this.skillDetailLabel2.text = string.Format(UITool.GetSkillViceDesc(vo.Name), values.Count > 0 ? values[0] : 0,
                values.Count > 1 ? values[1] : 0, values.Count > 2 ? values[2] : 0);
        }
        else
        {
            this.skillDetailLabel2.text = string.Empty;
        }
        // The player's fragment list is searched by name on every Set, and a missing entry ends up
        // as 0 in SetWannengCount.
        wannengConig = UIDataManager.Instance.role.Fragments.Find(a => a.Name == "万能碎片");
        SetWannengCount();
    }
}
