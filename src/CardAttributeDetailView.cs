/*
 * Fills a pop-up panel with one card's battle attributes. InitStatic binds one NGUI label per
 * attribute by its child path under Panel/Labels, and SetVo then writes every label from a
 * HeroConfig, using CardsBattle for the stats and LvData for the attack interval.
 */
using UnityEngine;

//弹出式卡牌属性详情
public class CardAttributeDetailView : BaseView
{
    public UILabel HpLab;           //生命值
    public UILabel AttackLab;       //攻击力
    public UILabel AttackSpeedLab;  //攻击速度
    public UILabel MethodLab;       //法强
    public UILabel DefenseLab;      //防御
    public UILabel SunderArmorLab;  //破甲
    public UILabel CritLab;         //暴击
    public UILabel AntiknockLab;    //抗暴
    public UILabel HitLab;          //命中
    public UILabel DodgeLab;        //闪避
    public UILabel RecoveryPpercentageLab;          //回复百分比
    public UILabel AbsorptionLab;                   //吸血
    public UILabel AvoidInjuryRateCorrectionLab;    //免伤率


    /// <summary>
    /// Only hands the root object to BaseView; the label lookups happen later in InitStatic.
    /// </summary>
    public CardAttributeDetailView(GameObject go) : base(go)
    {

    }

    protected override void InitStatic()
    {
        // Each path must match the prefab hierarchy: if a child is missing, Transform.Find returns
        // null and the GetComponent call throws.
        HpLab = mTrans.Find("Panel/Labels/Hp").GetComponent<UILabel>();
        AttackLab = mTrans.Find("Panel/Labels/Attack").GetComponent<UILabel>();
        AttackSpeedLab = mTrans.Find("Panel/Labels/AttackSpeed").GetComponent<UILabel>();
        MethodLab = mTrans.Find("Panel/Labels/Method").GetComponent<UILabel>();
        DefenseLab = mTrans.Find("Panel/Labels/Defense").GetComponent<UILabel>();
        SunderArmorLab = mTrans.Find("Panel/Labels/SunderArmor").GetComponent<UILabel>();
        CritLab = mTrans.Find("Panel/Labels/Crit").GetComponent<UILabel>();
        AntiknockLab = mTrans.Find("Panel/Labels/Antiknock").GetComponent<UILabel>();
        HitLab = mTrans.Find("Panel/Labels/Hit").GetComponent<UILabel>();
        DodgeLab = mTrans.Find("Panel/Labels/Dodge").GetComponent<UILabel>();
        RecoveryPpercentageLab = mTrans.Find("Panel/Labels/RecoveryPpercentage").GetComponent<UILabel>();
        AbsorptionLab = mTrans.Find("Panel/Labels/Absorption").GetComponent<UILabel>();
        AvoidInjuryRateCorrectionLab = mTrans.Find("Panel/Labels/AvoidInjuryRateCorrection").GetComponent<UILabel>();
    }

    /// <summary>
    /// The panel registers no input handlers of its own.
    /// </summary>
    protected override void AddEvent()
    {
    }

    //属性详情面板赋值
    public void SetVo(HeroConfig config)
    {
        // LvData is used only for the attack interval; every other figure comes from CardsBattle.
        var LvData = config.LvData;
        // Stats are cast to int, which truncates any fraction (a Life of 1234.9 shows as 1234);
        // the text between the NGUI color tag and [-] is drawn in that color.
        HpLab.text = "生命值:" + "[32CD32]" + (int)config.CardsBattle.Life + "[-]";
        AttackLab.text = "攻击力:" + "[32CD32]" + (int)config.CardsBattle.Attack + "[-]";
        // The attack interval is printed uncast, with a seconds suffix, so fractional intervals
        // keep their decimals.
        AttackSpeedLab.text = "攻击间隔:" + "[32CD32]" + LvData.AttackInit + "秒" + "[-]";
        MethodLab.text = "法强：" + "[32CD32]" + (int)config.CardsBattle.Method + "[-]";
        DefenseLab.text = "防御：" + "[32CD32]" + (int)config.CardsBattle.Defense + "[-]";
        SunderArmorLab.text = "破甲：" + "[32CD32]" + (int)config.CardsBattle.SunderArmor + "[-]";
        CritLab.text = "暴击：" + "[32CD32]" + (int)config.CardsBattle.Crit + "[-]";
        AntiknockLab.text = "抗暴：" + "[32CD32]" + (int)config.CardsBattle.Antiknock + "[-]";
        HitLab.text = "命中：" + "[32CD32]" + (int)config.CardsBattle.Hit + "[-]";
        DodgeLab.text = "闪避：" + "[32CD32]" + (int)config.CardsBattle.Dodge + "[-]";
        RecoveryPpercentageLab.text = "回复百分比：" + "[32CD32]" + (int)config.CardsBattle.RecoveryPpercentage + "[-]";
        AbsorptionLab.text = "吸血：" + "[32CD32]" + (int)config.CardsBattle.Absorption + "[-]";
        // Damage reduction is the only CardsBattle value shown without the int cast, followed by a
        // percent sign.
        AvoidInjuryRateCorrectionLab.text = "免伤率：" + "[32CD32]" + config.CardsBattle.AvoidInjuryRateCorrection + "%" + "[-]";


    }
}
