/*
 * Spawns floating combat text above a HeroManager target through static helpers. Each public entry
 * point spawns a label from Breed and hands it to a setup helper that places it relative to the
 * target and sets its text. The number may then be jittered or prefixed, and one of FlashLabel's
 * animations is started. Damage entry points switch to a Miss label when the damage is zero and
 * the target has shield. Stat-change entry points spawn two labels, a stat text and an up or down
 * sign. The sign is placed from the text label's width, so the text is set up first.
 */
using UnityEngine;
using System;

//
// 飘字管理
//

public class LabelManager : MonoBehaviour
{
    /// <summary>
    /// Start does nothing; every other member is static and is used without an instance.
    /// </summary>
    void Start()
    {

    }

    #region  创建label
    /// <summary>
    /// 创建label
    /// </summary>
    static GameObject CreatLabel()
    {
        // Spawns from the "FlashLabel" entry at the origin with zero rotation; the setup helpers
        // move it to its real position afterwards.
        GameObject label = Breed.Instance().Get("FlashLabel").Spawn(Vector3.zero, Quaternion.Euler(Vector3.zero), null, true);
        return label;
    }

    static GameObject CreatCriticalLabel()
    {
        // Same as CreatLabel but from the "CriLabel" entry, whose object carries the
        // CriticalLabelManager used by the critical entry points.
        GameObject label =Breed.Instance().Get("CriLabel").Spawn(Vector3.zero, Quaternion.Euler(Vector3.zero), null, true);
        return label;
    }
    #endregion

    #region  设置label
    /// <summary>
    /// 设置label位置
    /// </summary>
    static void SetLabelPos(FlashLabel label, HeroManager target)
    {
        Vector3 pos = target.Transform.position;
        // Fixed offset of 1 left and 7.5 up: a target at (10, 0, 0) puts the label at (9, 7.5, 0).
        label.transform.position = pos + new Vector3(-1, 7.5f, 0);
    }
    /// <summary>
    /// 设置暴击label位置
    /// </summary>
    static void SetCriLabelPos(FlashLabel label, HeroManager target)
    {
        Vector3 pos = target.Transform.position;
        // Critical numbers sit 0.68 to the right instead of 1 to the left, at the same 7.5 height.
        label.transform.position = pos + new Vector3(0.68f, 7.5f, 0);
    }
    /// <summary>
    /// 世界飘字 坐标
    /// </summary>
    static void SetLabelPos_World(FlashLabel label, HeroManager target)
    {
        Vector3 pos = target.Transform.position;

        // Every width matches one branch, so the label is always placed above the target.
        if (label.MyLabel.width < 58)
        {
            label.transform.position = pos + new Vector3(-3, 7.5f, 0);
        }
        if (label.MyLabel.width >= 58 && label.MyLabel.width < 70)
        {
            // Middle band: a label 64 wide moves 5.2 left; wider labels shift further left to 6.
            label.transform.position = pos + new Vector3(-5.2f, 7.5f, 0);
        }
        if (label.MyLabel.width >= 70)
        {
            label.transform.position = pos + new Vector3(-6, 7.5f, 0);
        }
    }


    /// <summary>
    /// 数值文本
    /// </summary> 
    static void SetLabelValue(FlashLabel label, double val)
    {
        string text;

        // Any magnitude below 1, including 0 and negatives such as -0.4, shows as "1"; otherwise
        // the double's own string is used, e.g. 120 shows as "120".
        if (Math.Abs(val) < 1)
        {
            text = "1";
        }
        else
        {
            text = val.ToString();
        }

        label.SetValue(text);
    }

    /// <summary>
    /// 世界
    /// </summary>
    static void SetLabelValue_World(FlashLabel label, string val)
    {

        label.SetValue(val);
    }

    /// <summary>
    /// 设置数值label
    /// </summary>
    static FlashLabel SetupLabel(GameObject label, HeroManager target, double val)
    {
        // Position is set before the text here, which is fine because SetLabelPos does not read
        // the label width.
        FlashLabel flashLabel = label.GetComponent<FlashLabel>();
        SetLabelPos(flashLabel, target);
        SetLabelValue(flashLabel, val);
        return flashLabel;
    }

    static FlashLabel SetLabelMiss(GameObject label, HeroManager target)
    {
        FlashLabel flashLabel = label.GetComponent<FlashLabel>();
        SetLabelPos(flashLabel, target);
        // The Miss text is fixed, and AddRandomValue later returns early on it because it is not a
        // number.
        flashLabel.SetValue("Miss");
        return flashLabel;
    }

    static FlashLabel SetupCriLabel(GameObject label, HeroManager target, double val)
    {
        FlashLabel flashLabel = label.GetComponent<FlashLabel>();
        SetCriLabelPos(flashLabel, target);
        SetLabelValue(flashLabel, val);
        return flashLabel;
    }

    /// <summary>
    /// 添加随机伤害
    /// </summary>
    static FlashLabel AddRandomValue(FlashLabel label, double f)
    {
        // Reads back the text that SetLabelValue wrote, so this must run after setup and before
        // any prefix is added, since a prefixed text would make float.Parse throw.
        string text = label.MyLabel.text;
        if (text == "Miss") return label;

        int val = Mathf.RoundToInt(float.Parse(text));
        double val1 = val * f;

        // The jitter is plus or minus f of the rounded value. Text "250" with f 0.1 gives k 25 and
        // v from -25 to 24, because the int Random.Range excludes its upper bound, so the label
        // shows 225 to 274.
        int k = System.Convert.ToInt32(val1);
        int v = UnityEngine.Random.Range(-k, k);

        val += v;
        label.MyLabel.text = val.ToString();
        return label;
    }

    /// <summary>
    /// 添加暴击效果
    /// </summary>
    static FlashLabel AddCriticalEf(FlashLabel label)
    {
        string text = label.MyLabel.text;
        // Prepends a fixed marker and two spaces to the already jittered number, e.g. "250"
        // becomes "ptbj  250".
        string text1 = "ptbj  " + text;
        label.MyLabel.text = text1;
        return label;
    }

    static FlashLabel AddSkillCriticalEf(FlashLabel label)
    {
        string text = label.MyLabel.text;
        string text1 = "jnbj  " + text;
        label.MyLabel.text = text1;
        return label;
    }
    #endregion

    #region 设置符号
    /// <summary>
    /// 设置标记
    /// </summary>
    static void SetLabelPos_Sign(FlashLabel label, HeroManager target, FlashLabel ob)
    {
        Vector3 pos = target.transform.position;

        // Every stat text width matches one branch, so the sign is always placed beside the text.
        if (ob.MyLabel.width < 70)
        {
            // The sign sits right of the target at height 7.7, just above the text's 7.5. A text
            // narrower than 70 puts it 3.6 right; 70 or wider puts it 4.5 right.
            label.transform.position = pos + new Vector3(+3.6f, 7.7f, 0);
        }
        if (ob.MyLabel.width >= 70)
        {
            label.transform.position = pos + new Vector3(+4.5f, 7.7f, 0);
        }
    }

    /// <summary>
    /// 世界飘字 设置
    /// </summary>
    static FlashLabel SetupLabel_World(GameObject label, HeroManager target, string val)
    {
        FlashLabel flashLabel = label.GetComponent<FlashLabel>();
        // The text is set before the position because SetLabelPos_World picks its offset from the
        // label width that goes with the new text.
        SetLabelValue_World(flashLabel, val);
        SetLabelPos_World(flashLabel, target);
        return flashLabel;
    }

    /// <summary>
    /// 设置文本
    /// </summary>
    static FlashLabel SetupLabel_SignAdd(GameObject label, HeroManager target, FlashLabel ob)
    {
        FlashLabel flashLabel = label.GetComponent<FlashLabel>();
        SetLabelPos_Sign(flashLabel, target, ob);
        // The sign variants differ only in the fixed string passed here; placement comes from the
        // stat text label ob, so ob must already hold its text.
        SetLabelSignValue(flashLabel, "UP");
        return flashLabel;
    }
    static FlashLabel SetupLabel_SignAddB(GameObject label, HeroManager target, FlashLabel ob)
    {
        FlashLabel flashLabel = label.GetComponent<FlashLabel>();
        SetLabelPos_Sign(flashLabel, target, ob);
        SetLabelSignValue(flashLabel, "uuu");
        return flashLabel;
    }
    static FlashLabel SetupLabel_SignSub(GameObject label, HeroManager target, FlashLabel ob)
    {
        FlashLabel flashLabel = label.GetComponent<FlashLabel>();
        SetLabelPos_Sign(flashLabel, target, ob);
        SetLabelSignValue(flashLabel, "DOWN");
        return flashLabel;
    }
    static FlashLabel SetupLabel_SignSubB(GameObject label, HeroManager target, FlashLabel ob)
    {
        FlashLabel flashLabel = label.GetComponent<FlashLabel>();
        SetLabelPos_Sign(flashLabel, target, ob);
        SetLabelSignValue(flashLabel, "ppp");
        return flashLabel;
    }
    /// <summary>
    /// 设置值
    /// </summary>
    static void SetLabelSignValue(FlashLabel label, string val)
    {
        label.SetValue(val);
    }

    #endregion

    #region  开始飘字
    /// <summary>
    /// 普通飘字
    /// </summary>
    static void StartAni_Label(FlashLabel label)
    {
        // Each of these wrappers forwards to one FlashLabel animation, and the entry points choose
        // among them by hit type.
        label.StarAni_Nor();
    }
    /// <summary>
    /// 普通飘字
    /// </summary>
    static void StartAni_LabelPro(FlashLabel label)
    {
        label.StarAni_Pro();
    }
    static void StartAni_LabelReHp(FlashLabel label)
    {
        label.StarAni_RecoverHp();
    }
    static void StartAni_LabelSkill(FlashLabel label)
    {
        label.StarAni_Skill();
    }
    static void StartAni_LabelSkillCri(FlashLabel label)
    {
        label.StarAni_SkillCri();
    }
    /// <summary>
    /// 暴击飘字
    /// </summary>
    static void StartAni_LabelCri(FlashLabel label)
    {
        label.StarAni_Cri();
    }
    static void StartAni_LabelCriAndPro(FlashLabel label)
    {
        label.StarAni_CriAndPro();
    }

    static void StartAni_SkillBuff(FlashLabel label)
    {
        label.StarAni_SkillBuff();
    }
    #endregion


    #region 接口
    /// <summary>
    /// 普通飘字接口
    /// </summary>
    public static void Hurt_Normal(HeroManager target, double val)
    {
        // Math.Abs(val) <= 0 holds only for zero. A zero hit on a target with positive
        // RoleData.Shield shows Miss with the skill animation instead of a number, while a zero
        // hit without shield still shows "1".
        if (Math.Abs(val) <= 0 && target.RoleData.Shield > 0)
        {
            Hurt_Shield(target);
            return;
        }
        GameObject label = CreatLabel();
        FlashLabel fLabel = SetupLabel(label, target, val);
        // This method and Hurt_Prov jitter the number by 10 percent; the skill variants use 1
        // percent.
        fLabel = AddRandomValue(fLabel, 0.1);
        StartAni_Label(fLabel);
    }

    public static void Hurt_Prov(HeroManager target, double val)
    {
        if (Math.Abs(val) <= 0 && target.RoleData.Shield > 0)
        {
            Hurt_Shield(target);
            return;
        }
        GameObject label = CreatLabel();
        FlashLabel fLabel = SetupLabel(label, target, val);
        fLabel = AddRandomValue(fLabel, 0.1);
        // Identical to Hurt_Normal except for the animation started.
        StartAni_LabelPro(fLabel);
    }

    public static void Hurt_Skill(HeroManager target, double val)
    {
        if (Math.Abs(val) <= 0 && target.RoleData.Shield > 0)
        {
            Hurt_Shield(target);
            return;
        }

        GameObject label = CreatLabel();
        FlashLabel fLabel = SetupLabel(label, target, val);
        // A 1 percent jitter on 250 gives k = Convert.ToInt32(2.5) = 2, since Convert rounds
        // halves to even, so the label shows 248 to 251.
        fLabel = AddRandomValue(fLabel, 0.01);
        StartAni_LabelSkill(fLabel);
    }
    /// <summary>
    /// 无伤害飘字接口
    /// </summary>
    public static void Hurt_Shield(HeroManager target)
    {
        // Shows the same Miss text as Hurt_Miss, but with the skill animation instead of the
        // normal one.
        GameObject label = CreatLabel();
        FlashLabel fLabel = SetLabelMiss(label, target);
        StartAni_LabelSkill(fLabel);
    }

    public static void Hurt_CriticalSkill(HeroManager target, double val)
    {
        if (Math.Abs(val) <= 0 && target.RoleData.Shield > 0)
        {
            Hurt_Shield(target);
            return;
        }

        GameObject label = CreatLabel();
        FlashLabel fLabel = SetupCriLabel(label, target, val);
        // The number uses the critical offset and 1 percent jitter, and a second label from
        // "CriLabel" is driven separately by GoCriticalSkill at the target.
        fLabel = AddRandomValue(fLabel, 0.01);

        GameObject cLabel = CreatCriticalLabel();
        CriticalLabelManager cl = cLabel.GetComponent<CriticalLabelManager>();
        cl.GoCriticalSkill(target);
        StartAni_LabelSkillCri(fLabel);
    }

    /// <summary>
    /// 暴击飘字接口
    /// </summary>
    public static void Hurt_Critical(HeroManager target, double val)
    {
        if (Math.Abs(val) <= 0 && target.RoleData.Shield > 0)
        {
            Hurt_Shield(target);
            return;
        }
        GameObject label = CreatLabel();
        FlashLabel fLabel = SetupCriLabel(label, target, val);
        // Same as the critical skill path but with 10 percent jitter and GoCritical on the second
        // label.
        fLabel = AddRandomValue(fLabel, 0.1);

        GameObject cLabel = CreatCriticalLabel();
        CriticalLabelManager cl = cLabel.GetComponent<CriticalLabelManager>();
        cl.GoCritical(target);
        StartAni_LabelCri(fLabel);
    }

    public static void Hurt_CritiAndPro(HeroManager target, double val)
    {
        if (Math.Abs(val) <= 0 && target.RoleData.Shield > 0)
        {
            Hurt_Shield(target);
            return;
        }
        GameObject label = CreatLabel();
        // Uses the normal offset, not the critical one, and marks the hit only by a text prefix,
        // with no CriLabel spawned; the prefix must come after the jitter.
        FlashLabel fLabel = SetupLabel(label, target, val);
        fLabel = AddRandomValue(fLabel, 0.1);
        fLabel = AddCriticalEf(fLabel);
        StartAni_LabelCriAndPro(fLabel);
    }
    /// <summary>
    /// miss飘字接口
    /// </summary>
    public static void Hurt_Miss(HeroManager target)
    {
        GameObject label = CreatLabel();
        FlashLabel fLabel = SetLabelMiss(label, target);
        StartAni_Label(fLabel);
    }
    /// <summary>
    /// 回血label
    /// </summary>
    public static void RecoverHp(HeroManager target, double val)
    {
        GameObject label = CreatLabel();
        if (val < 1)
        {
            // Heals below 1 are replaced by a random whole number from 0 to 99. A draw of 0 still
            // displays "1" through SetLabelValue, and heals are never jittered.
            val = UnityEngine.Random.Range(0, 100);
        }
        FlashLabel fLabel = SetupLabel(label, target, val);
        StartAni_LabelReHp(fLabel);
    }

    #endregion


    #region  世界飘字
    /// <summary>
    /// 攻击增加
    /// </summary>
    public static void Atk_up(HeroManager target)
    {
        GameObject label = CreatLabel();
        GameObject label1 = CreatLabel();

        // The stat text and the sign come from two separate spawns, and the sign is set up second
        // because its x offset reads the text label's width.
        FlashLabel itemText = SetupLabel_World(label, target, "uAtk");
        FlashLabel signText = SetupLabel_SignAdd(label1, target, itemText);

        StartAni_Label(signText);

        StartAni_Label(itemText);
    }
    /// <summary>
    /// 攻击减少
    /// </summary>
    public static void Atk_down(HeroManager target)
    {
        GameObject label = CreatLabel();
        GameObject label1 = CreatLabel();
        // Down entries pair their stat text with the DOWN sign through SetupLabel_SignSub; the
        // placement rules are the same as for the up entries.
        FlashLabel itemText = SetupLabel_World(label, target, "dAtk");
        FlashLabel signText = SetupLabel_SignSub(label1, target, itemText);
        StartAni_Label(signText);
        StartAni_Label(itemText);
    }

    /// <summary>
    /// 生命值增加
    /// </summary>
    public static void Hp_up(HeroManager target)
    {
        GameObject label = CreatLabel();
        GameObject label1 = CreatLabel();
        FlashLabel itemText = SetupLabel_World(label, target, "uHp");
        FlashLabel signText = SetupLabel_SignAdd(label1, target, itemText);
        StartAni_Label(signText);
        StartAni_Label(itemText);
    }
    /// <summary>
    /// 生命值减少
    /// </summary>
    public static void Hp_down(HeroManager target)
    {
        GameObject label = CreatLabel();
        GameObject label1 = CreatLabel();
        FlashLabel itemText = SetupLabel_World(label, target, "dHp");
        FlashLabel signText = SetupLabel_SignSub(label1, target, itemText);
        StartAni_Label(signText);
        StartAni_Label(itemText);
    }
    /// <summary>
    /// 闪避增加
    /// </summary>
    public static void Dodge_up(HeroManager target)
    {
        GameObject label = CreatLabel();
        GameObject label1 = CreatLabel();
        FlashLabel itemText = SetupLabel_World(label, target, "uDodge");
        FlashLabel signText = SetupLabel_SignAdd(label1, target, itemText);
        StartAni_Label(signText);
        StartAni_Label(itemText);
    }
    /// <summary>
    /// 闪避减少
    /// </summary>
    public static void Dodge_down(HeroManager target)
    {
        GameObject label = CreatLabel();
        GameObject label1 = CreatLabel();
        FlashLabel itemText = SetupLabel_World(label, target, "dDodge");
        FlashLabel signText = SetupLabel_SignSub(label1, target, itemText);
        StartAni_Label(signText);
        StartAni_Label(itemText);
    }
    /// <summary>
    /// 攻速增加
    /// </summary>
    public static void Atks_up(HeroManager target)
    {
        GameObject label = CreatLabel();
        GameObject label1 = CreatLabel();
        // For a stat text 64 wide the text moves 5.2 left and its sign sits 3.6 right of the
        // target.
        FlashLabel itemText = SetupLabel_World(label, target, "ugongsu");
        FlashLabel signText = SetupLabel_SignAdd(label1, target, itemText);
        StartAni_Label(signText);
        StartAni_Label(itemText);
    }
    /// <summary>
    /// 攻速降低
    /// </summary>
    public static void Atks_down(HeroManager target)
    {
        GameObject label = CreatLabel();
        GameObject label1 = CreatLabel();
        FlashLabel itemText = SetupLabel_World(label, target, "dgongsu");
        FlashLabel signText = SetupLabel_SignSub(label1, target, itemText);
        StartAni_Label(signText);
        StartAni_Label(itemText);
    }

    /// <summary>
    /// 暴击增加
    /// </summary>
    public static void Critical_up(HeroManager target)
    {
        GameObject label = CreatLabel();
        GameObject label1 = CreatLabel();
        FlashLabel itemText = SetupLabel_World(label, target, "uCritical");
        FlashLabel signText = SetupLabel_SignAdd(label1, target, itemText);
        StartAni_Label(signText);
        StartAni_Label(itemText);
    }
    /// <summary>
    /// 暴击减少
    /// </summary>
    public static void Critical_down(HeroManager target)
    {
        GameObject label = CreatLabel();
        GameObject label1 = CreatLabel();
        FlashLabel itemText = SetupLabel_World(label, target, "dCritical");
        FlashLabel signText = SetupLabel_SignSub(label1, target, itemText);
        StartAni_Label(signText);
        StartAni_Label(itemText);
    }

    /// <summary>
    /// 暴击伤害增加
    /// </summary>
    public static void CriticalAdd_up(HeroManager target)
    {
        GameObject label = CreatLabel();
        GameObject label1 = CreatLabel();
        FlashLabel itemText = SetupLabel_World(label, target, "uCriAdd");
        FlashLabel signText = SetupLabel_SignAdd(label1, target, itemText);
        StartAni_Label(signText);
        StartAni_Label(itemText);
    }
    /// <summary>
    /// 暴击伤害减少
    /// </summary>
    public static void CriticalAdd_down(HeroManager target)
    {
        GameObject label = CreatLabel();
        GameObject label1 = CreatLabel();
        FlashLabel itemText = SetupLabel_World(label, target, "dCriAdd");
        FlashLabel signText = SetupLabel_SignSub(label1, target, itemText);
        StartAni_Label(signText);
        StartAni_Label(itemText);

    }

    /// <summary>
    /// 技能冷却增加
    /// </summary>
    public static void SkillCd_up(HeroManager target)
    {
        GameObject label = CreatLabel();
        GameObject label1 = CreatLabel();
        FlashLabel itemText = SetupLabel_World(label, target, "uSkillT");
        // Cooldown changes use the B sign variants with their own fixed strings instead of UP and
        // DOWN.
        FlashLabel signText = SetupLabel_SignAddB(label1, target, itemText);
        StartAni_Label(signText);
        StartAni_Label(itemText);
    }
    /// <summary>
    /// 技能冷却减少
    /// </summary>
    public static void SkillCd_down(HeroManager target)
    {
        GameObject label = CreatLabel();
        GameObject label1 = CreatLabel();
        FlashLabel itemText = SetupLabel_World(label, target, "dSkillT");
        FlashLabel signText = SetupLabel_SignSubB(label1, target, itemText);
        StartAni_Label(signText);
        StartAni_Label(itemText);
    }

    /// <summary>
    /// 减伤
    /// </summary>
    public static void SubDamage(HeroManager target)
    {
        GameObject label = CreatLabel();
        GameObject label1 = CreatLabel();
        FlashLabel itemText = SetupLabel_World(label, target, "uSubD");
        FlashLabel signText = SetupLabel_SignAdd(label1, target, itemText);
        StartAni_Label(signText);
        StartAni_Label(itemText);
    }
    /// <summary>
    /// 加伤
    /// </summary>
    public static void AddDamage(HeroManager target)
    {
        GameObject label = CreatLabel();
        GameObject label1 = CreatLabel();
        // Uses the "dSubD" text with the DOWN sign, the counterpart of the "uSubD" text and UP
        // sign in SubDamage.
        FlashLabel itemText = SetupLabel_World(label, target, "dSubD");
        FlashLabel signText = SetupLabel_SignSub(label1, target, itemText);
        StartAni_Label(signText);
        StartAni_Label(itemText);
    }

    /// <summary>
    /// 回血增加
    /// </summary>
    public static void AddHpRecover_up(HeroManager target)
    {
        GameObject label = CreatLabel();
        GameObject label1 = CreatLabel();
        FlashLabel itemText = SetupLabel_World(label, target, "urHp");
        FlashLabel signText = SetupLabel_SignAdd(label1, target, itemText);
        StartAni_Label(signText);
        StartAni_Label(itemText);
    }

    /// <summary>
    /// 反伤
    /// </summary>
    public static void FanShang_up(HeroManager target)
    {
        GameObject label = CreatLabel();
        GameObject label1 = CreatLabel();
        // Uses the "fanshang" text with the UP sign, in the same two-label layout as the stat
        // entries.
        FlashLabel itemText = SetupLabel_World(label, target, "fanshang");
        FlashLabel signText = SetupLabel_SignAdd(label1, target, itemText);
        StartAni_Label(signText);
        StartAni_Label(itemText);
    }

    /// <summary>
    /// 吸血
    /// </summary>
    public static void XiXue_up(HeroManager target)
    {
        GameObject label = CreatLabel();
        GameObject label1 = CreatLabel();
        FlashLabel itemText = SetupLabel_World(label, target, "uXiXue");
        FlashLabel signText = SetupLabel_SignAdd(label1, target, itemText);
        StartAni_Label(signText);
        StartAni_Label(itemText);
    }

    /// <summary>
    /// 获得大招
    /// </summary>
    public static void WuDi(HeroManager target)
    {
        GameObject label = CreatLabel();
        GameObject label1 = CreatLabel();
        // Uses the same two-label pattern with the "wudi" text and the UP sign.
        FlashLabel itemText = SetupLabel_World(label, target, "wudi");
        FlashLabel signText = SetupLabel_SignAdd(label1, target, itemText);
        StartAni_Label(signText);
        StartAni_Label(itemText);
    }
    /// <summary>
    /// 获得普通技能
    /// </summary>
    public static void SkillA(HeroManager target)
    {
        GameObject label = CreatLabel();
        GameObject label1 = CreatLabel();
        // Uses the "ASkill" text with the UP sign. The text label's width decides both its own
        // left offset and the sign's right offset.
        FlashLabel itemText = SetupLabel_World(label, target, "ASkill");
        FlashLabel signText = SetupLabel_SignAdd(label1, target, itemText);
        StartAni_Label(signText);
        StartAni_Label(itemText);
    }
    #endregion
}
