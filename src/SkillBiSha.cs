/*
 * Implements battle-skill effects for heroes on one Unity component. GetSkill(HeroManager) reads
 * each entry of a hero's RoleData.SkillId, turns index 2 into a BishaSkillType, and stores the
 * matching Action<HeroManager,int> in that hero's DataManager.SkillList. Those handlers act on
 * RoleData.SkillTarget: they change a stat through SkillTool, show a LabelManager label, and start
 * WaitBuff to undo the change 8 seconds later. The per-hero methods take (owner, dataManager,
 * roleData, targetList) and read roleData.SkillDataBiSha. They either act at once, start DurBuff
 * for an apply-then-revert buff, or hook handlers onto DataManager events (CheckDF,
 * CheckAfterHitEnemy, CheckCritical, SkillEndBuff), which often unhook themselves once HasJueXing
 * is false. Setup must run before JueXingJiNeng, and the _pangTong, _pangTongHeroManager and
 * _maxChengong fields are shared by every caller of this component.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;


/// <summary>
/// Needs a GameManager on the same GameObject, because Awake fetches it with GetComponent. Every
/// delayed step, timed revert or delayed reflection runs as a coroutine on this component, so it
/// only completes while this GameObject stays active; Unity stops a component's coroutines when its
/// object is deactivated.
/// </summary>
public class SkillBiSha : MonoBehaviour
{
    /// <summary>
    /// Overwritten in Awake by the GameManager on this GameObject, so a value set in the Inspector
    /// does not survive; it becomes null if there is none. JueXingJiNeng reads its SkillCanUse
    /// flag.
    /// </summary>
    public GameManager mGameManager;
    public EffectImageManager EffectImageManager;
    public SelectTool SelectTool;
    /// <summary>
    /// Panel whose alpha WhiteEf animates; WhiteEf uses it without a null check, so it must be
    /// assigned before any method that calls WhiteEf runs.
    /// </summary>
    public UIPanel WhiteFade;



    /// <summary>
    /// The numeric values are the ids stored at index 2 of each skill entry. GetSkill(HeroManager)
    /// casts the raw int straight to this enum, so an id outside 0..22 is not rejected there and
    /// only fails later, in the default branch of GetSkill(BishaSkillType).
    /// </summary>
    public enum BishaSkillType
    {
        zhiliao = 0,
        zhiliaoPoint = 1,
        shanghai = 2,
        cdYanchi = 3,
        cdJiaKuai = 4,
        jinghua = 5,
        bing = 6,
        mabi = 7,
        zhoushao = 8,
        du = 9,
        atkAdd = 10,
        atkAddPoint = 11,
        faqiangAdd = 12,
        faqiangAddPoint = 13,
        xixue = 14,
        xixuePoint = 15,
        hudun = 16,
        baojilv = 17,
        shanbilv = 18,
        fanshang = 19,
        shanghaijianshao = 20,
        atksUp = 21,
        atksDown = 22,
    }

    /// <summary>
    /// Type of the second parameter of the SkillEndBuff handlers further down; the handlers in this
    /// class do not read it.
    /// </summary>
    public enum ProType
    {
        Atk = 0,
        Hp = 1,
        Dodge = 2,
        Critical = 3,
        Atks = 4,
        CriticalAdd = 5,
        SubDamage = 6,
    }

    public Action<HeroManager, DataManager, RoleData, List<HeroManager>> Skill;//技能

    private Dictionary<string, Action<HeroManager, DataManager, RoleData, List<HeroManager>>> _biShaSkillList;

    void Awake()
    {
        // Runs once when the component wakes. Any later use of mGameManager depends on this lookup
        // having found a component.
        mGameManager = GetComponent<GameManager>();

    }

    /// <summary>
    /// Hero ids that JueXingJiNeng never lets awaken. It stays null until Setup runs, and
    /// JueXingJiNeng calls Contains on it, so Setup must come first.
    /// </summary>
    private List<string> _xiaoBing;

    public void Setup()
    {
        // A new list is assigned on every call, so calling Setup again replaces the ids rather
        // than adding duplicates.
        _xiaoBing = new List<string>()
        {
            "40125","40126","40127","40128","40129","40130","40131","40132","40133",
        };
    }

    public void GetSkill(HeroManager target)
    {
        // Each inner list is one skill entry; this method reads only index 2 of it, as the skill
        // type id.
        List<List<int>> Data = target.RoleData.SkillId;

        foreach (List<int> VARIABLE in Data)
        {
            // Entries shorter than four ints are logged with the hero's name and skipped, so one
            // short entry does not stop the others. The length check requires four values even
            // though only index 2 is read here.
            if (VARIABLE.Count < 4)
            {
                Debug.LogError("技能数据不全" + target.RoleData.Name);
                continue;
            }
            int id = VARIABLE[2];
            // An id with no named enum member makes this call throw, which leaves the loop and
            // leaves every later entry of this hero unregistered.
            var skillFun = GetSkill((BishaSkillType)id);
            // The dictionary key is the List<int> instance itself. List<T> compares by reference,
            // so calling GetSkill twice for the same hero adds nothing the second time, while two
            // separate lists with equal contents would both be added.
            if (skillFun != null && !(target.DataManager.SkillList.ContainsKey(VARIABLE)))
            {
                target.DataManager.SkillList.Add(VARIABLE, skillFun);
            }
        }
    }

    /// <summary>
    /// Maps a skill type to its handler. Each handler takes the caster and an int magnitude and
    /// works on the caster's RoleData.SkillTarget. Some handler names differ from their enum names:
    /// mabi gives Lei, zhoushao gives Huo, cdJiaKuai gives CdJiaSu. For example, (BishaSkillType)11
    /// selects AtkUpPoint.
    /// </summary>
    public Action<HeroManager, int> GetSkill(BishaSkillType index)
    {
        Action<HeroManager, int> fun;
        switch (index)
        {
            case BishaSkillType.zhiliao:
                fun = ZhiLiao;
                break;
            case BishaSkillType.zhiliaoPoint:
                fun = ZhiLiaoPoint;
                break;
            case BishaSkillType.shanghai:
                fun = Shanghai;
                break;
            case BishaSkillType.cdYanchi:
                fun = CdYanChi;
                break;
            case BishaSkillType.cdJiaKuai:
                fun = CdJiaSu;
                break;
            case BishaSkillType.jinghua:
                fun = JingHua;
                break;
            case BishaSkillType.bing:
                fun = Bing;
                break;
            case BishaSkillType.mabi:
                fun = Lei;
                break;
            case BishaSkillType.zhoushao:
                fun = Huo;
                break;
            case BishaSkillType.du:
                fun = Du;
                break;
            case BishaSkillType.atkAdd:
                fun = AtkUp;
                break;
            case BishaSkillType.atkAddPoint:
                fun = AtkUpPoint;
                break;
            case BishaSkillType.faqiangAdd:
                fun = FaQiangAdd;
                break;
            case BishaSkillType.faqiangAddPoint:
                fun = FaQiangAddPoint;
                break;
            case BishaSkillType.xixue:
                fun = XiXue;
                break;
            case BishaSkillType.xixuePoint:
                fun = XiXuePoint;
                break;
            case BishaSkillType.hudun:
                fun = HuDun;
                break;
            case BishaSkillType.baojilv:
                fun = BaoJiLv;
                break;
            case BishaSkillType.shanbilv:
                fun = ShanBiLv;
                break;
            case BishaSkillType.fanshang:
                fun = FanShang;
                break;
            case BishaSkillType.shanghaijianshao:
                fun = ShangHaiJianMian;
                break;
            case BishaSkillType.atksUp:
                fun = AtksUp;
                break;
            case BishaSkillType.atksDown:
                fun = AtksDown;
                break;
            default:
                // Reached by any int cast to the enum that has no named member, for example 23, so
                // bad data surfaces here as an exception.
                throw new ArgumentOutOfRangeException("index");
        }


        return fun;
    }

    /// <summary>
    /// Every handler acts on this hero rather than on the caster, so SkillTarget must be set before
    /// a handler is invoked; a caster can name itself as target.
    /// </summary>
    private HeroManager GetSkillTarget(HeroManager self)
    {
        return self.RoleData.SkillTarget;
    }

    private void ZhiLiao(HeroManager self, int value)
    {
        HeroManager target = GetSkillTarget(self);
        // Flat heal by value, then the heal effect is attached to the same hero so the visual
        // matches the stat change.
        target.DataManager.RecoverHp(value);
        BuffSystem.AddBuff_EffectHp(target);
    }

    private void ZhiLiaoPoint(HeroManager self, int value)
    {
        HeroManager target = GetSkillTarget(self);
        // The heal is value percent of BaseHp, scaled by the target's _aRecoveHp. Example: BaseHp
        // 2000, _aRecoveHp 1.2, value 10 gives 1.2 × 2000 × 10 × 0.01 = 240. Convert.ToInt32 then
        // rounds to the nearest integer, taking the even one on .5.
        var recoverHp = target.RoleData._aRecoveHp * target.RoleData.BaseHp * value * 0.01;
        int val = Convert.ToInt32(recoverHp);
        target.DataManager.RecoverHp(val);
        BuffSystem.AddBuff_EffectHp(target);
    }

    private void Shanghai(HeroManager self, int value)
    {
        HeroManager target = GetSkillTarget(self);
        // The int cast truncates toward zero. Example: DF 120.7 and BreakGuard 20 give a defence
        // of 100.
        int defend = (int)(target.RoleData.DF - self.RoleData.BreakGuard);

        // Damage is value minus defence, scaled by the share the target does not resist, and
        // Mathf.RoundToInt rounds .5 to the even integer. Example: value 500, defence 100,
        // _aSubSkillDamage 0.2 gives 400 × 0.8 = 320. Nothing floors the result, so a defence
        // above value passes a negative number to SkillHurt.
        value = Mathf.RoundToInt((value - defend) * (1f - (float)target.RoleData._aSubSkillDamage));
        target.DataManager.SkillHurt(value, self);
    }

    public enum DebuffType
    {
        Bing,
        Lei,
        Huo,
        Du
    }

    /// <summary>
    /// Used by the four element handlers. These BuffSystem overloads get no duration, unlike the
    /// BuffAdd_* helpers further down, which pass one computed from the caster.
    /// </summary>
    private void AddDeBuff(DebuffType type, HeroManager target)
    {
        switch (type)
        {
            case DebuffType.Bing:
                BuffSystem.AddBuff_Ice(target);
                break;
            case DebuffType.Lei:
                BuffSystem.AddBuff_Thunder(target);
                break;
            case DebuffType.Huo:
                BuffSystem.AddBuff_Fire(target);
                break;
            case DebuffType.Du:
                BuffSystem.AddBuff_Poinson(target);
                break;
            default:
                throw new ArgumentOutOfRangeException("type");
        }
    }

    private void CdYanChi(HeroManager self, int value)
    {
        HeroManager target = GetSkillTarget(self);
        // Hands value to CdFightDelay and then shows the cooldown-down label on the same hero;
        // CdJiaSu below is the mirror with CdFightUp.
        SkillTool.CdFightDelay(target, value);
        LabelManager.SkillCd_down(target);
    }

    private void CdJiaSu(HeroManager self, int value)
    {
        HeroManager target = GetSkillTarget(self);
        SkillTool.CdFightUp(target, value);
        LabelManager.SkillCd_up(target);
    }

    private void JingHua(HeroManager self, int value)
    {
        HeroManager target = GetSkillTarget(self);
        // Only clears buffs through SkillTool.ClearBuff; the magnitude is not read.
        SkillTool.ClearBuff(target);
    }

    private void Bing(HeroManager self, int value)
    {
        // The four element handlers ignore value and read SkillTarget directly instead of going
        // through GetSkillTarget. Their duration is whatever the BuffSystem overload without a
        // time argument uses.
        AddDeBuff(DebuffType.Bing, self.RoleData.SkillTarget);
    }

    private void Lei(HeroManager self, int value)
    {
        AddDeBuff(DebuffType.Lei, self.RoleData.SkillTarget);
    }

    private void Huo(HeroManager self, int value)
    {
        AddDeBuff(DebuffType.Huo, self.RoleData.SkillTarget);

    }

    private void Du(HeroManager self, int value)
    {
        AddDeBuff(DebuffType.Du, self.RoleData.SkillTarget);

    }

    /// <summary>
    /// Runs go after 8 seconds of scaled game time, since WaitForSeconds follows Time.timeScale;
    /// pausing or slowing time therefore stretches every timed handler. The null check means a
    /// coroutine started without an action just waits and ends.
    /// </summary>
    IEnumerator WaitBuff(Action go)
    {
        yield return new WaitForSeconds(8);
        if (go != null)
        {
            go.Invoke();
        }
    }

    private void AtkUp(HeroManager self, int value)
    {
        HeroManager target = GetSkillTarget(self);
        LabelManager.Atk_up(target);
        SkillTool.ATK_ChangValue(target, value);
        // The lambda captures target and value, so the revert 8 seconds later hits the same hero
        // with the exact negated amount, even if SkillTarget has changed by then. Overlapping
        // casts stack: two casts of 50 give +100, then drop back by 50 at each expiry.
        StartCoroutine(WaitBuff(() =>
        {
            SkillTool.ATK_ChangValue(target, -value);
        }));
    }

    private void AtkUpPoint(HeroManager self, int value)
    {
        HeroManager target = GetSkillTarget(self);
        LabelManager.Atk_up(target);
        // The amount ATK_ChangePoint reports is kept and later removed as a flat value through
        // ATK_ChangValue. The revert therefore takes off what was recorded at cast time instead of
        // recomputing a percentage against an attack that may have changed.
        var addvalue = SkillTool.ATK_ChangePoint(target, value);
        StartCoroutine(WaitBuff(() =>
        {
            SkillTool.ATK_ChangValue(target, -addvalue);
        }));
    }

    private void FaQiangAdd(HeroManager self, int value)
    {
        HeroManager target = GetSkillTarget(self);
        // Flat change applied now and reversed with the same captured value after 8 seconds.
        SkillTool.FaQiangAdd(target, value);
        StartCoroutine(WaitBuff(() =>
        {
            SkillTool.FaQiangAdd(target, -value);
        }));
    }

    private void FaQiangAddPoint(HeroManager self, int value)
    {
        HeroManager target = GetSkillTarget(self);
        // Same pattern as AtkUpPoint: the amount returned by FaQiangAddPoint is what the revert
        // subtracts through FaQiangAdd.
        var addvalue = SkillTool.FaQiangAddPoint(target, value);
        StartCoroutine(WaitBuff(() =>
        {
            SkillTool.FaQiangAdd(target, -addvalue);
        }));
    }

    private void XiXue(HeroManager self, int value)
    {
        HeroManager target = GetSkillTarget(self);
        // Flat bonus on JustXiXue; the revert subtracts the same captured value, so overlapping
        // casts add up and unwind one by one.
        target.RoleData.JustXiXue += value;
        StartCoroutine(WaitBuff(() =>
        {
            target.RoleData.JustXiXue -= value;
        }));
    }

    private void XiXuePoint(HeroManager self, int value)
    {
        HeroManager target = GetSkillTarget(self);
        // Raises the rate and hooks SkillItem.Instance.AtkXiXue onto the hero's after-hit event.
        // Delegates allow duplicate subscriptions, so two overlapping casts hook it twice, and
        // each revert removes one copy.
        target.RoleData.XiXueRate += value;
        target.DataManager.CheckAfterHitEnemy += SkillItem.Instance.AtkXiXue;
        StartCoroutine(WaitBuff(() =>
        {
            target.RoleData.XiXueRate -= value;
            target.DataManager.CheckAfterHitEnemy -= SkillItem.Instance.AtkXiXue;
        }));
    }

    private void HuDun(HeroManager self, int value)
    {
    }

    private void BaoJiLv(HeroManager self, int value)
    {
        HeroManager target = GetSkillTarget(self);
        // Label first, then the change; the revert after 8 seconds passes the negated value to the
        // same SkillTool call with no label. ShanBiLv below follows the same shape for dodge.
        LabelManager.Critical_up(target);
        SkillTool.Critical_Change(target, value);
        StartCoroutine(WaitBuff(() =>
        {
            SkillTool.Critical_Change(target, -value);
        }));
    }

    private void ShanBiLv(HeroManager self, int value)
    {
        HeroManager target = GetSkillTarget(self);
        LabelManager.Dodge_up(target);
        SkillTool.Dodge_Change(target, value);
        StartCoroutine(WaitBuff(() =>
        {
            SkillTool.Dodge_Change(target, -value);
        }));
    }

    private void FanShang(HeroManager self, int value)
    {
        HeroManager target = GetSkillTarget(self);
        // SGiveBackAtk is hooked onto both the normal and the skill defence events for 8 seconds.
        // The int magnitude is not read; the reflected amount comes from SkillDataSpecial[0]
        // inside the handler.
        target.DataManager.CheckDF += SGiveBackAtk;
        target.DataManager.CheckSkillDF += SGiveBackAtk;
        StartCoroutine(WaitBuff(() =>
        {
            target.DataManager.CheckDF -= SGiveBackAtk;
            target.DataManager.CheckSkillDF -= SGiveBackAtk;
        }));
    }

    public void SGiveBackAtk(HeroManager owner, DataManager dataManager, RoleData roleData,
        List<HeroManager> targetList)
    {
        HeroManager atkTarget = owner.RoleData.DamageSource;
        // With no recorded damage source there is nobody to reflect at, so the handler returns
        // without changing anything.
        if (atkTarget == null)
        {
            return;
        }
        // The reflected damage is SkillDataSpecial[0] percent of the source's MakeDamage. Example:
        // 30 and 400 give 120; the int cast below truncates any fraction.
        double dmg = (roleData).SkillDataSpecial[0] * 0.01f * roleData.DamageSource.RoleData.MakeDamage;

        // The reflection is not applied here; it lands 0.3 seconds later through ISGiveBackAtk,
        // with the defender passed as the source.
        StartCoroutine(ISGiveBackAtk(owner, atkTarget, (int)dmg));
    }

    IEnumerator ISGiveBackAtk(HeroManager owner, HeroManager target, int value)
    {
        yield return new WaitForSeconds(0.3f);
        SkillTool.ReflactionHp(target, value, owner);
    }

    private void ShangHaiJianMian(HeroManager self, int value)
    {
        HeroManager target = GetSkillTarget(self);
        LabelManager.SubDamage(target);
        SkillTool.SubPhyDamagePoint(target, value);

        StartCoroutine(WaitBuff(() =>
        {
            SkillTool.SubPhyDamagePoint(target, -value);
        }));
    }

    private void AtksUp(HeroManager self, int value)
    {
        HeroManager target = GetSkillTarget(self);
        LabelManager.Atks_up(target);
        SkillTool.ATKS_Change(target, value);
        StartCoroutine(WaitBuff(() =>
        {
            SkillTool.ATKS_Change(target, -value);
        }));
    }

    private void AtksDown(HeroManager self, int value)
    {
        HeroManager target = GetSkillTarget(self);
        LabelManager.Atks_down(target);
        SkillTool.ATKS_Change(target, -value);
        StartCoroutine(WaitBuff(() =>
        {
            SkillTool.ATKS_Change(target, value);
        }));
    }

    #region 公共
    void Shake(int val)
    {
        // Random.Range with ints excludes the upper bound, so the roll is 0..100. The shake fires
        // when val is below the roll: for val 25 that is rolls 26..100, 75 of the 101 outcomes.
        if (val < UnityEngine.Random.Range(0, 101))
            ThinksquirrelSoftware.Utilities.CameraShake.Shake();
    }

    void WhiteEf()
    {
        // Shows WhiteFade, then tweens a float from 1 to 0 over one second. LeanTween calls
        // value(float) with each step, which writes it to the panel alpha, so the panel ends at
        // alpha 0.
        WhiteFade.gameObject.SetActive(true);
        LeanTween.value(gameObject, value, 1, 0, 1);//设置颜色

    }

    void value(float val)
    {
        // Tween callback; its only job is to forward the tweened number to the panel alpha.
        WhiteFade.alpha = val;

    }



    #endregion

    #region 觉醒技能

    /// <summary>
    /// Its signature matches the DataManager event handlers. The checks run in a fixed order, and
    /// each early return leaves the hero unchanged, except the death check, which also stops the
    /// awakening counter.
    /// </summary>
    public void JueXingJiNeng(HeroManager owner, DataManager dataManager, RoleData roleData,
        List<HeroManager> targetList)
    {

        if (owner.RoleData.HasJueXing)
        {
            return;
        }

        // This runs before the SkillCanUse and id checks, so a dead hero's awakening counter is
        // stopped even while skills are globally disabled.
        if (owner.RoleData.Hp <= 0)
        {
            owner.RoleData.StopJueXingCount();
            return;
        }

        if (!mGameManager.SkillCanUse)
        {
            return;
        }

        // Ids listed by Setup never awaken here; if Setup has not run, this Contains call throws.
        if (_xiaoBing.Contains(owner.RoleData.HeroId))
        {
            return;
        }

        // Fires only once the hero's awakening value reaches 1 and DataSource.AnimationTimeNor is
        // true.
        if (owner.RoleData.HeroJueXingValue() >= 1 && DataSource.AnimationTimeNor)
        {
            // Skips while the skeleton animation's time scale is 0.2 or less in either direction.
            // Nothing is changed in that case, so a later call can still fire.
            if (Math.Abs(owner.MySkeletonAnimation.timeScale) > 0.2f)
            {
                // Switching the state is the only change for every hero. For Player-tagged heroes
                // that have a UI seat, the seat's JueXingUse coroutine is also started on this
                // component.
                owner.State = HeroManager.MyState.Skill;
                if (owner.CompareTag("Player") && owner.RoleData.UiSeat != null)
                {
                    StartCoroutine(owner.RoleData.UiSeat.JueXingUse(owner.RoleData));
                }
            }
        }
    }
    #endregion

    #region 函数



    private bool TargetIsNull(List<HeroManager> targetList)
    {
        // Only null counts as missing; an empty list passes, and the callers' loops then do
        // nothing.
        return targetList == null;
    }

    /// <summary>
    /// 治疗
    /// </summary>
    /// <param name="targetList"></param>
    /// <param name="val"></param>
    /// <param name="show"></param>
    private void HpRecover(List<HeroManager> targetList, int val = 0, bool show = false)
    {
        if (TargetIsNull(targetList))
        {
            return;
        }

        // Walks from last to first, as every list helper here does, so removing the current or a
        // later element during the loop does not make it skip an earlier one. Each hero gets val
        // percent of max HP through HpRecoverHpMAXPoint plus the heal effect.
        for (int i = targetList.Count - 1; i >= 0; i--)
        {
            SkillTool.HpRecoverHpMAXPoint(targetList[i], val);
            BuffSystem.AddBuff_EffectHp(targetList[i]);
        }
    }

    private void HpRecover(HeroManager target,int val)
    {
        // Single-target version: heals val percent of max HP and, unlike the list version, adds no
        // heal effect.
        SkillTool.HpRecoverHpMAXPoint(target, val);
    }

    /// <summary>
    /// 攻击力加成
    /// </summary>
    /// <param name="targetList"></param>
    /// <param name="val"></param>
    private void AtkAdd(List<HeroManager> targetList, int val)
    {
        if (TargetIsNull(targetList))
        {
            return;
        }

        for (int i = targetList.Count - 1; i >= 0; i--)
        {
            // Percent attack change through ATK_ChangePoint; the amount it returns is dropped
            // here, so nothing in this method can undo the exact change.
            SkillTool.ATK_ChangePoint(targetList[i], val);
        }
    }
    private void AtkAdd(HeroManager target, int val)
    {
        // Single-target percent attack change; SZhangLiao uses it as an untimed reward.
        SkillTool.ATK_ChangePoint(target, val);
    }

    /// <summary>
    /// 攻速加成
    /// </summary>
    /// <param name="targetList"></param>
    /// <param name="val"></param>
    private void AtksAdd(List<HeroManager> targetList, int val)
    {
        if (TargetIsNull(targetList))
        {
            return;
        }

        for (int i = targetList.Count - 1; i >= 0; i--)
        {
            // Attack-speed change on each hero with no label; AtksAdd_Tip below shows the label
            // separately.
            SkillTool.ATKS_Change(targetList[i], val);
        }
    }

    private void AtksAdd_Tip(List<HeroManager> targetList)
    {
        if (TargetIsNull(targetList))
        {
            return;
        }

        for (int i = targetList.Count - 1; i >= 0; i--)
        {
            // Label only: no stat is touched, so callers pair it with a stat helper when the
            // change must also be shown.
            LabelManager.Atks_up(targetList[i]);

        }
    }

    private void AtksAdd(HeroManager target, int val)
    {
        SkillTool.ATKS_Change(target, val);
    }

    /// <summary>
    /// 副本减伤加成
    /// </summary>
    /// <param name="targetList"></param>
    /// <param name="val"></param>
    private void SubDamage(List<HeroManager> targetList, int val)
    {
        if (TargetIsNull(targetList))
        {
            return;
        }

        for (int i = targetList.Count - 1; i >= 0; i--)
        {
            // Both physical and skill damage reduction move by the same val on each hero, using
            // SkillTool's point-based setters.
            SkillTool.SubPhyDamagePoint(targetList[i], val);
            SkillTool.SubSkillDamagePoint(targetList[i], val);
        }
    }

    /// <summary>
    /// 伤敌
    /// </summary>
    /// <param name="targetList"></param>
    /// <param name="val"></param>
    /// <param name="owner"></param>
    private void Damage(List<HeroManager> targetList, int val, HeroManager owner)
    {
        if (TargetIsNull(targetList))
        {
            return;
        }

        for (int i = targetList.Count - 1; i >= 0; i--)
        {
            // Skill damage through DamageHpSkill with owner credited as the source, unlike the
            // DamagerHpSkillValue calls used by most hero methods.
            SkillTool.DamageHpSkill(targetList[i], val, owner);

        }
    }

    /// <summary>
    /// 冰冻debuff
    /// </summary>
    /// <param name="targetList"></param>
    private void BuffAdd_Ice(List<HeroManager> targetList, HeroManager owner)
    {
        if (TargetIsNull(targetList))
        {
            return;
        }

        // The duration is computed once from the caster and shared by every target. The fire,
        // poison and thunder helpers below follow the same shape.
        var durTime = SkillTool.GetIceTime(owner);

        for (int i = targetList.Count - 1; i >= 0; i--)
        {
            BuffSystem.AddBuff_Ice(targetList[i], durTime);
        }
    }

    /// <summary>
    /// 攻击力提升buff
    /// </summary>
    /// <param name="targetList"></param>
    /// <param name="owner"></param>
    private void BuffAtkUp(List<HeroManager> targetList, HeroManager owner)
    {
        if (TargetIsNull(targetList))
        {
            return;
        }

        for (int i = targetList.Count - 1; i >= 0; i--)
        {
            // Adds only the attack-up buff entry, lasting the global DataSource.SkillBuffDuration;
            // the attack stat itself is left to the caller.
            BuffSystem.AddBuff_AtkUp(targetList[i], DataSource.SkillBuffDuration);
        }
    }

    /// <summary>
    /// 点燃
    /// </summary>
    /// <param name="targetList"></param>
    /// <param name="owner"></param>
    private void BuffAdd_Fire(List<HeroManager> targetList, HeroManager owner)
    {
        if (TargetIsNull(targetList))
        {
            return;
        }

        var durtime = SkillTool.GetFireTime(owner);

        for (int i = targetList.Count - 1; i >= 0; i--)
        {
            BuffSystem.AddBuff_Fire(targetList[i], durtime);
        }
    }

    /// <summary>
    /// 中毒
    /// </summary>
    /// <param name="targetList"></param>
    /// <param name="owner"></param>
    private void BuffAdd_Poison(List<HeroManager> targetList, HeroManager owner)
    {
        if (TargetIsNull(targetList))
        {
            return;
        }

        var durtime = SkillTool.GetPoisonTime(owner);

        for (int i = targetList.Count - 1; i >= 0; i--)
        {
            BuffSystem.AddBuff_Poinson(targetList[i], durtime);
        }
    }

    /// <summary>
    /// 麻痹
    /// </summary>
    /// <param name="targetList"></param>
    /// <param name="owner"></param>
    private void BuffAdd_Tunder(List<HeroManager> targetList, HeroManager owner)
    {
        if (TargetIsNull(targetList))
        {
            return;
        }

        var durtime = SkillTool.GetThunderTime(owner);

        for (int i = targetList.Count - 1; i >= 0; i--)
        {
            BuffSystem.AddBuff_Thunder(targetList[i], durtime);
        }
    }

    private void BuffAdd_Tunder(HeroManager target, HeroManager owner)
    {
        // Single-target thunder used by SFuFaShi; it has no null check, so target must exist.
        var durtime = SkillTool.GetThunderTime(owner);
        BuffSystem.AddBuff_Thunder(target, durtime);
    }

    /// <summary>
    /// 闪避率加成
    /// </summary>
    /// <param name="targetList"></param>
    /// <param name="val"></param>
    private void DodgeAdd(List<HeroManager> targetList, int val)
    {
        if (TargetIsNull(targetList))
        {
            return;
        }

        for (int i = targetList.Count - 1; i >= 0; i--)
        {
            // Dodge change on each hero with no label; DodgeAdd_Tips shows the matching label.
            SkillTool.Dodge_Change(targetList[i], val);
        }
    }

    private void DodgeAdd_Tips(List<HeroManager> targetList)
    {
        if (TargetIsNull(targetList))
        {
            return;
        }

        for (int i = targetList.Count - 1; i >= 0; i--)
        {
            LabelManager.Dodge_up(targetList[i]);
        }
    }

    private void DodgeAdd_Tips(HeroManager target)
    {
        LabelManager.Dodge_up(target);
    }

    private void DodgeAdd(HeroManager target, int val)
    {
        SkillTool.Dodge_Change(target, val);
    }

    /// <summary>
    /// 暴击加成
    /// </summary>
    /// <param name="targetList"></param>
    /// <param name="val"></param>
    private void CriticalAdd(List<HeroManager> targetList, int val)
    {
        if (TargetIsNull(targetList))
        {
            return;
        }

        for (int i = targetList.Count - 1; i >= 0; i--)
        {
            SkillTool.Critical_Change(targetList[i], val);
        }
    }

    private void CriticalAdd_Tips(List<HeroManager> targetList)
    {
        // Unlike the other list helpers there is no null check, so a null list throws on Count.
        // ZhangZhao checks for null itself before calling it.
        for (int i = targetList.Count - 1; i >= 0; i--)
        {
            LabelManager.CriticalAdd_up(targetList[i]);
        }
    }

    private void CriticalAdd_Tips(HeroManager target)
    {
        LabelManager.CriticalAdd_up(target);
    }

    private void CriticalAdd(HeroManager target, int val)
    {
        SkillTool.Critical_Change(target, val);
    }

    /// <summary>
    /// sub cool down time
    /// </summary>
    /// <param name="targetList"></param>
    /// <param name="val"></param>
    private void SubCd(List<HeroManager> targetList, int val)
    {
        if (TargetIsNull(targetList))
        {
            return;
        }

        for (int i = targetList.Count - 1; i >= 0; i--)
        {
            // Calls CdFightUp with val. A positive val shows the speed-up label; zero or negative
            // shows the slow-down one.
            SkillTool.CdFightUp(targetList[i], val);
            if (val > 0)
            {
                LabelManager.SkillCd_up(targetList[i]);
            }
            else
            {
                LabelManager.SkillCd_down(targetList[i]);
            }
        }
    }

    private void SubCd(HeroManager target, int val)
    {
        // Single-target version with no label; SXuChu and SLiuBang add their own.
        SkillTool.CdFightUp(target, val);
    }

    /// <summary>
    /// add cool down time
    /// </summary>
    /// <param name="targetList"></param>
    /// <param name="val"></param>
    private void DelayCd(List<HeroManager> targetList, int val)
    {
        if (TargetIsNull(targetList))
        {
            return;
        }

        for (int i = targetList.Count - 1; i >= 0; i--)
        {
            // Mirror of SubCd: CdFightDelay with val, and the label choice is reversed, so a
            // positive val shows slow-down.
            SkillTool.CdFightDelay(targetList[i], val);
            if (val > 0)
            {
                LabelManager.SkillCd_down(targetList[i]);
            }
            else
            {
                LabelManager.SkillCd_up(targetList[i]);
            }
        }
    }

    private void DelayCd_Tip(List<HeroManager> targetList)
    {
        if (TargetIsNull(targetList))
        {
            return;
        }

        for (int i = targetList.Count - 1; i >= 0; i--)
        {
            // The Tip_* and *_Tip helpers from here on only show labels on each listed hero; stats
            // are untouched.
            LabelManager.SkillCd_down(targetList[i]);
        }
    }


    private void Tip_SubDamage(List<HeroManager> targetList)
    {
        if (TargetIsNull(targetList))
        {
            return;
        }

        for (int i = targetList.Count - 1; i >= 0; i--)
        {
            LabelManager.SubDamage(targetList[i]);
        }
    }

    private void Tip_AddDamage(List<HeroManager> targetList)
    {
        if (TargetIsNull(targetList))
        {
            return;
        }

        for (int i = targetList.Count - 1; i >= 0; i--)
        {
            LabelManager.AddDamage(targetList[i]);
        }
    }

    private void Tip_SubCd(List<HeroManager> targetList)
    {
        if (TargetIsNull(targetList))
        {
            return;
        }

        for (int i = targetList.Count - 1; i >= 0; i--)
        {
            LabelManager.SkillCd_up(targetList[i]);
        }
    }


    private void Tip_SlowCd(List<HeroManager> targetList)
    {
        if (TargetIsNull(targetList))
        {
            return;
        }

        for (int i = targetList.Count - 1; i >= 0; i--)
        {
            LabelManager.SkillCd_down(targetList[i]);
        }
    }

    /// <summary>
    /// Fits BuffFuns, so DurBuff can use it. The label appears only when show is true, and zero
    /// counts as an increase.
    /// </summary>
    private void Dodge_Change(HeroManager target, int value, bool show = false)
    {
        SkillTool.Dodge_Change(target, value);

        if (!show)
        {
            return;
        }
        if (value >= 0)
        {
            LabelManager.Dodge_up(target);
        }
        else
        {
            LabelManager.Dodge_down(target);
        }
    }

    private void SubDamage(HeroManager target, int value, bool show = false)
    {
        // Changes physical and skill reduction together. A label appears only for a shown
        // non-negative value, so the negative revert from DurBuff never shows one.
        SkillTool.SubPhyDamagePoint(target, value);
        SkillTool.SubSkillDamagePoint(target, value);
        if (!show)
        {
            return;
        }
        if (value >= 0)
        {
            LabelManager.SubDamage(target);
        }
    }

    private void SubDamage_Value(HeroManager target, int value, bool show = false)
    {
        // Flat counterpart of SubDamage: adds straight to the RoleData value fields instead of
        // going through SkillTool, with the same label rule.
        target.RoleData.SubPhyDamageValue += value;
        target.RoleData.SubSkillDamageValue += value;
        if (!show)
        {
            return;
        }
        if (value >= 0)
        {
            LabelManager.SubDamage(target);
        }
    }

    private void Atks_Change(HeroManager target, int value, bool show = false)
    {
        // Attack-speed change in BuffFuns shape: a shown non-negative value gives the up label and
        // a shown negative one the down label.
        SkillTool.ATKS_Change(target, value);

        if (!show)
        {
            return;
        }
        if (value >= 0)
        {
            LabelManager.Atks_up(target);
        }
        else
        {
            LabelManager.Atks_down(target);
        }
    }

    private void HpMax(HeroManager target, int value, bool bshow = false)
    {
        // Max-HP change through HpMax_ChangeValue; the flag is named bshow here but plays the same
        // role as show in the sibling helpers.
        SkillTool.HpMax_ChangeValue(target, value);
        if (!bshow)
        {
            return;
        }

        if (value >= 0)
        {
            LabelManager.Hp_up(target);
        }
        else
        {
            LabelManager.Hp_down(target);

        }
    }


    private void Atk_ChangePoint(HeroManager target, int value, bool show = false)
    {
        SkillTool.ATK_ChangePoint(target, value);

        if (!show)
        {
            return;
        }
        // The test here is value > 0, unlike the >= 0 tests in the sibling helpers, so a shown
        // change of exactly 0 gets the down label.
        if (value > 0)
        {
            LabelManager.Atk_up(target);
        }
        else
        {
            LabelManager.Atk_down(target);
        }
    }


    private void Atk_ChangeValue(HeroManager target, int value, bool show = false)
    {
        // Flat attack change in BuffFuns shape; used by WeiYan, ZhuGeJin, HanXin, ZhangJiao and
        // PanFeng through DurBuff.
        SkillTool.ATK_ChangValue(target, value);

        if (!show)
        {
            return;
        }
        if (value >= 0)
        {
            LabelManager.Atk_up(target);
        }
        else
        {
            LabelManager.Atk_down(target);
        }
    }

    private void CriticalAdd_Change(HeroManager target, int value, bool show = false)
    {
        // Goes through SkillTool.CriticalAdd_Change, a different SkillTool call from the one
        // Critical_Change below uses.
        SkillTool.CriticalAdd_Change(target, value);
        if (!show)
        {
            return;
        }

        if (value >= 0)
        {
            LabelManager.CriticalAdd_up(target);
        }
        else
        {
            LabelManager.CriticalAdd_down(target);
        }
    }

    private void Critical_Change(HeroManager target, int value, bool show = false)
    {
        SkillTool.Critical_Change(target, value);
        if (!show)
        {
            return;
        }

        if (value >= 0)
        {
            LabelManager.Critical_up(target);
        }
        else
        {
            LabelManager.Critical_down(target);
        }
    }

    private void Skill_ChangValue(HeroManager target, int value, bool show = false)
    {
        // Each call hooks a new lambda onto MySkillBiSha that adds the captured value to
        // PassDamage every time the event is raised. A new lambda cannot be removed with -=, so
        // when DurBuff reverts with −value a second lambda is hooked; from then on each raise adds
        // value and then subtracts it, for a net of zero.
        target.DataManager.MySkillBiSha += (myowner, y, z, u) =>
        {
            myowner.RoleData.PassDamage += value;
        };
    }

    /// <summary>
    /// Shape shared by the ±value helpers above, so DurBuff can apply one with value and later undo
    /// it with −value.
    /// </summary>
    private delegate void BuffFuns(HeroManager owner, int value, bool show = false);

    /// <summary>
    /// Timed buff: it applies buffFuns(+value, show) to each hero, then later applies −value. The
    /// defaults are an 8-second duration after a 0.1-second delay.
    /// </summary>
    private IEnumerator DurBuff(BuffFuns buffFuns, HeroManager owner, List<HeroManager> targetList, int value, int durationtime = 8, float delaytime = 0.1f)
    {
        if (owner.State == HeroManager.MyState.Die)
        {
            yield break;
        }

        // An empty list ends the buff before anything changes. A null list throws here, because
        // only Count is checked.
        if (targetList.Count == 0)
        {
            yield break;
        }

        if (buffFuns == null)
        {
            yield break;
        }

        // StartCoroutine runs a coroutine synchronously up to its first yield. Anything the caller
        // does after StartCoroutine therefore happens before the buff is applied.
        yield return new WaitForSeconds(delaytime);

        for (int i = targetList.Count - 1; i >= 0; i--)
        {
            // The apply uses show = true so the helper can show its label.
            buffFuns(targetList[i], value, true);
        }

        yield return new WaitForSeconds(durationtime);

        for (int i = targetList.Count - 1; i >= 0; i--)
        {
            // The revert passes the negated value with show left at its default of false, so no
            // label appears at expiry. The same list object is walked again, so heroes added to or
            // removed from it in the meantime are included or left out. Example: value 20 with the
            // defaults gives +20 at 0.1 s and −20 at 8.1 s.
            buffFuns(targetList[i], -value);
        }
    }

    #endregion

    #region 蜀

    /// <summary>
    /// 刘备_仁德
    /// </summary>
    private void LiuBei(HeroManager owner, DataManager dataManager, RoleData roleData, List<HeroManager> targetList)
    {
        for (int i = targetList.Count - 1; i >= 0; i--)
        {
            // Heals each target by SkillDataBiSha[2] through SkillTool.HpRecover with the caster
            // as source, and attaches the heal effect.
            SkillTool.HpRecover(targetList[i], roleData.SkillDataBiSha[2], owner);
            BuffSystem.AddBuff_EffectHp(targetList[i]);
        }
        // Then a damage reduction of [1] (both kinds, via SubDamage) on the same list: applied 0.5
        // s later with its label, and taken back 5 s after that without one.
        StartCoroutine(DurBuff(SubDamage, owner, targetList, roleData.SkillDataBiSha[1], 5, 0.5f));
    }
    /// <summary>
    /// 诸葛亮_火计
    /// </summary>
    private void ZhuGeLiang(HeroManager owner, DataManager dataManager, RoleData roleData, List<HeroManager> targetList)
    {
        for (int i = targetList.Count - 1; i >= 0; i--)
        {
            // Per target: cooldown delay of [1] with its label, then damage [2]; poison follows
            // for the whole list with one duration taken from the caster.
            SkillTool.CdFightDelay(targetList[i], roleData.SkillDataBiSha[1]);
            LabelManager.SkillCd_down(targetList[i]);
            SkillTool.DamagerHpSkillValue(targetList[i], roleData.SkillDataBiSha[2], owner);
        }
        BuffAdd_Poison(targetList, owner);
    }
    /// <summary>
    /// 关羽_阎王怒
    /// </summary>
    private void GuanYu(HeroManager owner, DataManager dataManager, RoleData roleData, List<HeroManager> targetList)
    {
        for (int i = targetList.Count - 1; i >= 0; i--)
        {
            // Damage [2] to every target, then fire on the whole list with the caster's fire
            // duration.
            SkillTool.DamagerHpSkillValue(targetList[i], roleData.SkillDataBiSha[2], owner);
        }
        BuffAdd_Fire(targetList, owner);
    }
    /// <summary>
    /// 赵云_赤胆
    /// </summary>
    private void ZhaoYun(HeroManager owner, DataManager dataManager, RoleData roleData, List<HeroManager> targetList)
    {
        for (int i = targetList.Count - 1; i >= 0; i--)
        {
            SkillTool.DamagerHpSkillValue(targetList[i], roleData.SkillDataBiSha[2], owner);
        }
        // Self attack-speed buff of [1] for DataSource.SkillBuffDuration. A fresh one-element list
        // is passed so the buff and its revert reach only the caster.
        StartCoroutine(DurBuff(Atks_Change, owner, new List<HeroManager>() { owner }, roleData.SkillDataBiSha[1], DataSource.SkillBuffDuration));
    }
    /// <summary>
    /// 张飞_夜叉神怒
    /// </summary>
    private void ZhangFei(HeroManager owner, DataManager dataManager, RoleData roleData, List<HeroManager> targetList)
    {
        // The caster heals itself by [2]; the targets only get the cooldown delay of [1], with no
        // damage.
        SkillTool.HpRecover(owner, roleData.SkillDataBiSha[2], owner);
        BuffSystem.AddBuff_EffectHp(owner);

        for (int i = targetList.Count - 1; i >= 0; i--)
        {
            SkillTool.CdFightDelay(targetList[i], roleData.SkillDataBiSha[1]);
            LabelManager.SkillCd_down(targetList[i]);
        }
    }

    private void SZhangFei(HeroManager owner, DataManager dataManager, RoleData roleData, List<HeroManager> targetList)
    {
        if (!owner.RoleData.HasJueXing)
        {
            owner.DataManager.CheckAfterHitEnemy -= SZhuRongFuRen;
            return;
        }
        // While awakened, each call adds SkillDataBiSha[2] to PassDamage.
        owner.RoleData.PassDamage += roleData.SkillDataBiSha[2];
    }

    /// <summary>
    /// 马超_狼奔
    /// </summary>
    private void MaChao(HeroManager owner, DataManager dataManager, RoleData roleData, List<HeroManager> targetList)
    {

        // Flat attack [2] and life-steal [1] with no timer here. The reversal lives in SMaChao,
        // which this hooks onto the after-hit event. Each call adds one more subscription, and
        // each SMaChao removal takes off one.
        SkillTool.ATK_ChangValue(owner, roleData.SkillDataBiSha[2]);
        SkillTool.XiXue(owner, roleData.SkillDataBiSha[1]);
        owner.DataManager.CheckAfterHitEnemy += SMaChao;

    }

    private void SMaChao(HeroManager owner, DataManager dataManager, RoleData roleData, List<HeroManager> targetList)
    {
        // The bonus lasts exactly as long as HasJueXing. The first hit after awakening ends takes
        // back the attack and life-steal MaChao added and unhooks this handler.
        if (!owner.RoleData.HasJueXing)
        {
            SkillTool.ATK_ChangValue(owner, -roleData.SkillDataBiSha[2]);
            SkillTool.XiXue(owner, -roleData.SkillDataBiSha[1]);
            owner.DataManager.CheckAfterHitEnemy -= SMaChao;
            return;
        }
        // While awakened, each hit heals the caster by MakeDamage × _aXiXue, rounded. Example: 400
        // × 0.15 = 60.
        SkillTool.HpRecover(owner, Mathf.RoundToInt(roleData.MakeDamage * roleData._aXiXue));
        BuffSystem.AddBuff_EffectHp(owner);
    }

    /// <summary>
    /// 黄忠_烈弓
    /// </summary>
    private void HuangZhong(HeroManager owner, DataManager dataManager, RoleData roleData, List<HeroManager> targetList)
    {

        // Only targetList[0] is hit, so the list must hold at least one hero or the indexing
        // throws.
        SkillTool.DamagerHpSkillValue(targetList[0], roleData.SkillDataBiSha[2], owner);

    }
    /// <summary>
    /// 黄月英_凌日
    /// </summary>
    private void HuangYueYing(HeroManager owner, DataManager dataManager, RoleData roleData, List<HeroManager> targetList)
    {
        for (int i = targetList.Count - 1; i >= 0; i--)
        {
            SkillTool.DamagerHpSkillValue(targetList[i], roleData.SkillDataBiSha[2], owner);
        }
        BuffAdd_Poison(targetList, owner);

        // RandomTwo(0) may return null, which ends the skill before the cooldown step and the
        // shake. Otherwise each returned hero gets CdFightUp by [1] with the speed-up label.
        var ListTemp = owner.TargetSelect.RandomTwo(0);

        if (ListTemp == null)
        {
            return;
        }

        for (int i = ListTemp.Count - 1; i >= 0; i--)
        {
            SkillTool.CdFightUp(ListTemp[i], roleData.SkillDataBiSha[1]);
            LabelManager.SkillCd_up(ListTemp[i]);
        }
        Shake(25);
    }
    /// <summary>
    /// 姜维_啸天
    /// </summary>
    private void JiangWei(HeroManager owner, DataManager dataManager, RoleData roleData, List<HeroManager> targetList)
    {
        // Attack speed [0] and flat attack [2] on the caster, reverted by SJiangWei after 8
        // seconds.
        SkillTool.ATKS_Change(owner, roleData.SkillDataBiSha[0]);
        SkillTool.ATK_ChangValue(owner, roleData.SkillDataBiSha[2]);

        StartCoroutine(SJiangWei(owner, dataManager, roleData, targetList));
    }

    IEnumerator SJiangWei(HeroManager owner, DataManager dataManager, RoleData roleData, List<HeroManager> targetList)
    {
        // The revert rereads roleData.SkillDataBiSha, so those values must not change during the 8
        // seconds or the stats will not return to where they started.
        yield return new WaitForSeconds(8);
        SkillTool.ATKS_Change(owner, -roleData.SkillDataBiSha[0]);
        SkillTool.ATK_ChangValue(owner, -roleData.SkillDataBiSha[2]);
    }

    /// <summary>
    /// 庞统_水断
    /// </summary>
    private void PangTong(HeroManager owner, DataManager dataManager, RoleData roleData, List<HeroManager> targetList)
    {
        for (int i = targetList.Count - 1; i >= 0; i--)
        {
            // Shield is assigned, not added, so any shield value a target already has is replaced
            // by [2]; CreateShield then gets 5 as its second argument.
            targetList[i].RoleData.Shield = roleData.SkillDataBiSha[2];
            targetList[i].RoleData.CreateShield(targetList[i], 5);
        }
        // Every current enemy gets a cooldown delay of [1], whatever targetList holds.
        var enenyList = owner.RoleData.Team.CurentEnemyHeros;
        for (int i = enenyList.Count - 1; i >= 0; i--)
        {
            SkillTool.CdFightDelay(enenyList[i], roleData.SkillDataBiSha[1]);
            LabelManager.SkillCd_down(enenyList[i]);
        }
    }

    private IEnumerator S2PangTong(HeroManager owner, DataManager dataManager, RoleData roleData, List<HeroManager> targetList)
    {

        // Self shield from the caster's own SkillDataBiSha[2]. After 8 seconds Shield is set to 0
        // outright, which also wipes a shield granted by anything else in between.
        owner.RoleData.Shield = owner.RoleData.SkillDataBiSha[2];
        owner.RoleData.CreateShield(owner, 8);
        yield return new WaitForSeconds(8);
        owner.RoleData.Shield = 0;
    }

    private void SPangTong(HeroManager owner, DataManager dataManager, RoleData roleData, List<HeroManager> targetList)
    {
        // Acts only while a living protector is recorded in _pangTongHeroManager.
        if (_pangTongHeroManager == null || SkillTool.CheckHeroDie(_pangTongHeroManager))
        {
            return;
        }

        // _pangTong percent of the incoming damage is taken off the owner and passed to the
        // protector, reduced by the protector's physical reduction and never below 1. Example:
        // HurtDamage 200 and _pangTong 30 give sub 60, so the owner takes 140. With _aSubPhyDamage
        // 0.5 the protector takes 30.
        var sub = owner.RoleData.HurtDamage * _pangTong * 0.01f;
        owner.RoleData.HurtDamage -= (int)sub;
        var hurt = sub * (1 - _pangTongHeroManager.RoleData._aSubPhyDamage);
        var damage = Math.Max(1, hurt);
        SkillTool.DamageHp(_pangTongHeroManager, (int)damage, owner.RoleData.Target);
    }

    private void S1PangTong(HeroManager owner, DataManager dataManager, RoleData roleData, List<HeroManager> targetList)
    {
        if (_pangTongHeroManager == null || SkillTool.CheckHeroDie(_pangTongHeroManager))
        {
            return;
        }

        // Skill-damage twin of SPangTong: it uses HurtSkillDamage and the protector's
        // _aSubSkillDamage, and deals the share as skill damage.
        var sub = owner.RoleData.HurtSkillDamage * _pangTong * 0.01f;
        owner.RoleData.HurtSkillDamage -= (int)sub;
        var hurt = sub * (1 - _pangTongHeroManager.RoleData._aSubSkillDamage);
        var damage = Math.Max(1, hurt);
        SkillTool.DamagerHpSkillValue(_pangTongHeroManager, (int)damage, owner.RoleData.Target);
    }

    /// <summary>
    /// Percent of damage redirected to the protector. It is an instance field, so every hero using
    /// these handlers on this component shares one percentage.
    /// </summary>
    private int _pangTong;
    /// <summary>
    /// The hero that absorbs the redirected share; like _pangTong it is shared by all users of this
    /// component.
    /// </summary>
    private HeroManager _pangTongHeroManager;

    /// <summary>
    /// Teardown for the redirect. After 6 seconds it waits in 1-second steps while
    /// DataSource.AnimationTimeNor is false, then unhooks both handlers from each listed hero and
    /// removes the protector's SkillDataBiSha[0] reduction. The loop exists only for that wait and
    /// ends at the break.
    /// </summary>
    IEnumerator SPangTong(List<HeroManager> targetlist)
    {
        yield return new WaitForSeconds(6);

        while (true)
        {
            if (!DataSource.AnimationTimeNor)
            {
                yield return new WaitForSeconds(1);
                continue;
            }
            for (int i = targetlist.Count - 1; i >= 0; i--)
            {
                // Heroes are unhooked only when both start events have some subscriber; a hero
                // with either event empty is left alone.
                if (targetlist[i].DataManager.CheckDFstart != null && targetlist[i].DataManager.CheckSkillDFstart != null)
                {
                    targetlist[i].DataManager.CheckDFstart -= SPangTong;
                    targetlist[i].DataManager.CheckSkillDFstart -= S1PangTong;
                }
            }
            // Unity's bool conversion is false for a null reference and for a destroyed object, so
            // a removed protector gets no stat change.
            if (_pangTongHeroManager)
            {
                SkillTool.SubPhyDamagePoint(_pangTongHeroManager, -_pangTongHeroManager.RoleData.SkillDataBiSha[0]);
                SkillTool.SubSkillDamagePoint(_pangTongHeroManager, -_pangTongHeroManager.RoleData.SkillDataBiSha[0]);
            }
            break;
        }
    }

    /// <summary>
    /// 魏延_狂战
    /// </summary>
    private void WeiYan(HeroManager owner, DataManager dataManager, RoleData roleData, List<HeroManager> targetList)
    {
        // Flat self attack buff of [2] through DurBuff, with the apply label; it lasts
        // DataSource.SkillBuffDuration.
        StartCoroutine(DurBuff(Atk_ChangeValue, owner, new List<HeroManager>() { owner }, roleData.SkillDataBiSha[2], DataSource.SkillBuffDuration));
    }

    IEnumerator SWeiYan(HeroManager owner, DataManager dataManager, RoleData roleData, List<HeroManager> targetList)
    {
        yield return new WaitForSeconds(8);
        for (int i = targetList.Count - 1; i >= 0; i--)
        {
            if (targetList[i].RoleData.Name != "诸葛亮" || targetList[i].RoleData.Name != "马岱" || targetList[i].RoleData.Name != "姜维")
            {
                SkillTool.ATK_ChangValue(targetList[i], -owner.RoleData.SkillDataBiSha[2]);
            }
        }
    }

    /// <summary>
    /// 马岱_夜叉袭命
    /// </summary>
    private void MaDai(HeroManager owner, DataManager dataManager, RoleData roleData, List<HeroManager> targetList)
    {
        for (int i = targetList.Count - 1; i >= 0; i--)
        {
            // Damage [2] to every target, then poison on the whole list; XuShu and FaZheng below
            // do the same.
            SkillTool.DamagerHpSkillValue(targetList[i], roleData.SkillDataBiSha[2], owner);
        }
        BuffAdd_Poison(targetList, owner);
    }

    /// <summary>
    /// 徐庶_先见
    /// </summary>
    private void XuShu(HeroManager owner, DataManager dataManager, RoleData roleData, List<HeroManager> targetList)
    {
        for (int i = targetList.Count - 1; i >= 0; i--)
        {
            SkillTool.DamagerHpSkillValue(targetList[i], roleData.SkillDataBiSha[2], owner);
        }
        BuffAdd_Poison(targetList, owner);
    }
    /// <summary>
    /// 法正_制衡
    /// </summary>
    private void FaZheng(HeroManager owner, DataManager dataManager, RoleData roleData, List<HeroManager> targetList)
    {
        for (int i = targetList.Count - 1; i >= 0; i--)
        {
            SkillTool.DamagerHpSkillValue(targetList[i], roleData.SkillDataBiSha[2], owner);
        }
        BuffAdd_Poison(targetList, owner);
    }

    /// <summary>
    /// 刘禅_安抚
    /// </summary>
    private void LiuShan(HeroManager owner, DataManager dataManager, RoleData roleData, List<HeroManager> targetList)
    {
        // HpRecover(list, [0]) heals [0] percent of max HP and adds the effect. The loop then
        // heals [1] percent of max HP plus a flat [2]. Example with max HP 4000, [0] = 5, [1] = 10
        // and [2] = 100: 200 + 400 + 100 before any adjustment inside SkillTool.
        HpRecover(targetList, roleData.SkillDataBiSha[0], false);
        for (int i = targetList.Count - 1; i >= 0; i--)
        {
            SkillTool.HpRecoverHpMAXPoint(targetList[i], roleData.SkillDataBiSha[1]);
            SkillTool.HpRecover(targetList[i], roleData.SkillDataBiSha[2], owner);
            BuffSystem.AddBuff_EffectHp(targetList[i]);
        }
    }

    /// <summary>
    /// 张苞_酒神怒
    /// </summary>
    private void ZhangBao(HeroManager owner, DataManager dataManager, RoleData roleData, List<HeroManager> targetList)
    {
        // Plain area damage: SkillDataBiSha[2] to every target through DamagerHpSkillValue with
        // the caster as source. Many methods below repeat this pattern, some adding an element
        // debuff before or after it.
        for (int i = targetList.Count - 1; i >= 0; i--)
        {
            SkillTool.DamagerHpSkillValue(targetList[i], roleData.SkillDataBiSha[2], owner);
        }
    }

    /// <summary>
    /// 关平_百战英武
    /// </summary>
    private void GuanPing(HeroManager owner, DataManager dataManager, RoleData roleData, List<HeroManager> targetList)
    {
        for (int i = targetList.Count - 1; i >= 0; i--)
        {
            SkillTool.DamagerHpSkillValue(targetList[i], roleData.SkillDataBiSha[2], owner);
        }
    }

    /// <summary>
    /// 关兴_复仇
    /// </summary>
    private void GuanXing(HeroManager owner, DataManager dataManager, RoleData roleData, List<HeroManager> targetList)
    {
        for (int i = targetList.Count - 1; i >= 0; i--)
        {
            SkillTool.DamagerHpSkillValue(targetList[i], roleData.SkillDataBiSha[2], owner);
        }
    }

    /// <summary>
    /// 马良_定策
    /// </summary>
    private void MaLiang(HeroManager owner, DataManager dataManager, RoleData roleData, List<HeroManager> targetList)
    {
        for (int i = targetList.Count - 1; i >= 0; i--)
        {
            SkillTool.DamagerHpSkillValue(targetList[i], roleData.SkillDataBiSha[2], owner);
        }
    }

    /// <summary>
    /// 马谡_断水
    /// </summary>
    private void MaSu(HeroManager owner, DataManager dataManager, RoleData roleData, List<HeroManager> targetList)
    {
        for (int i = targetList.Count - 1; i >= 0; i--)
        {
            SkillTool.DamagerHpSkillValue(targetList[i], roleData.SkillDataBiSha[2], owner);
        }
    }
    /// <summary>
    /// 简雍_容忍
    /// </summary>
    private void JianYong(HeroManager owner, DataManager dataManager, RoleData roleData, List<HeroManager> targetList)
    {
        for (int i = targetList.Count - 1; i >= 0; i--)
        {
            SkillTool.DamagerHpSkillValue(targetList[i], roleData.SkillDataBiSha[2], owner);
        }
    }
    /// <summary>
    /// 周仓_忤逆
    /// </summary>
    private void ZhouCang(HeroManager owner, DataManager dataManager, RoleData roleData, List<HeroManager> targetList)
    {
        for (int i = targetList.Count - 1; i >= 0; i--)
        {
            SkillTool.DamagerHpSkillValue(targetList[i], roleData.SkillDataBiSha[2], owner);
        }
    }
    /// <summary>
    /// 廖化_挑衅
    /// </summary>
    private void LiaoHua(HeroManager owner, DataManager dataManager, RoleData roleData, List<HeroManager> targetList)
    {
        for (int i = targetList.Count - 1; i >= 0; i--)
        {
            SkillTool.DamagerHpSkillValue(targetList[i], roleData.SkillDataBiSha[2], owner);
        }
    }

    /// <summary>
    /// 夏侯霸_天地同殇
    /// </summary>
    private void XiaHouBa(HeroManager owner, DataManager dataManager, RoleData roleData, List<HeroManager> targetList)
    {
        for (int i = targetList.Count - 1; i >= 0; i--)
        {
            SkillTool.DamagerHpSkillValue(targetList[i], roleData.SkillDataBiSha[2], owner);
        }
    }

    #endregion

    #region 吴
    /// <summary>
    /// 孙坚_凌人之气
    /// </summary>
    private void SunJian(HeroManager owner, DataManager dataManager, RoleData roleData, List<HeroManager> targetList)
    {
        // Max-HP buff of [1] for the default 8 seconds. DurBuff first waits 0.1 s, so the heal on
        // the next line, also [1] percent of max HP, is computed against the max HP before the
        // buff.
        StartCoroutine(DurBuff(HpMax, owner, new List<HeroManager>() { owner }, roleData.SkillDataBiSha[1]));
        SkillTool.HpRecoverHpMAXPoint(owner, roleData.SkillDataBiSha[1]);
    }
    IEnumerator SSunJian(HeroManager owner, DataManager dataManager, RoleData roleData, List<HeroManager> targetList)
    {
        yield return new WaitForSeconds(8);
        SkillTool.HpMax_ChangeValue(owner, -roleData.SkillDataBiSha[2]);
    }
    /// <summary>
    /// 孙策_放逐
    /// </summary>
    private void SunCe(HeroManager owner, DataManager dataManager, RoleData roleData, List<HeroManager> targetList)
    {
        // Self-cost is SkillDataBiSha[1] percent of max HP, passed to the damage call as a
        // positive amount. For example, 5000 max HP at 10 gives 500.
        var num = (int)(roleData.HpMax * owner.RoleData.SkillDataBiSha[1] * 0.01f);
        // CanDie is cleared around the self-hit so the cost cannot kill the caster, and restored
        // right after.
        roleData.CanDie = false;
        SkillTool.DamagerHpSkillValue(owner, num, owner);
        roleData.CanDie = true;
        // GetMySkillDamage turns [2] into the damage value; only targetList[0] is hit, so the list
        // must not be empty.
        var val = SkillTool.GetMySkillDamage(owner, roleData.SkillDataBiSha[2]);
        SkillTool.DamagerHpSkillValue(targetList[0], val, owner);
    }

    /// <summary>
    /// 孙尚香_鹤翔
    /// </summary>
    private void SunShangXiang(HeroManager owner, DataManager dataManager, RoleData roleData, List<HeroManager> targetList)
    {
        for (int i = targetList.Count - 1; i >= 0; i--)
        {
            SkillTool.DamagerHpSkillValue(targetList[i], roleData.SkillDataBiSha[2], owner);
        }
    }

    /// <summary>
    /// 孙权_自守
    /// </summary>
    private void SunQuan(HeroManager owner, DataManager dataManager, RoleData roleData, List<HeroManager> targetList)
    {
        StartCoroutine(SSunQuan(targetList, roleData.SkillDataBiSha[2]));
    }
    /// <summary>
    /// Sets Shield to value on each target and calls CreateShield with 8. After 5 seconds Shield is
    /// set to 0 on each, replacing whatever shield value it had by then.
    /// </summary>
    IEnumerator SSunQuan(List<HeroManager> targetList, int value)
    {
        for (int i = targetList.Count - 1; i >= 0; i--)
        {
            targetList[i].RoleData.Shield = value;
            targetList[i].RoleData.CreateShield(targetList[i], 8);
        }
        yield return new WaitForSeconds(5f);
        for (int i = targetList.Count - 1; i >= 0; i--)
        {
            targetList[i].RoleData.Shield = 0;
        }
    }

    /// <summary>
    /// 周瑜_攻心
    /// </summary>
    private void ZhouYu(HeroManager owner, DataManager dataManager, RoleData roleData, List<HeroManager> targetList)
    {
        // Fire goes on every target before the damage loop runs; LuXun, XiaoQiao, LvMeng and LuSu
        // use the same order.
        BuffAdd_Fire(targetList, owner);
        for (int i = targetList.Count - 1; i >= 0; i--)
        {
            SkillTool.DamagerHpSkillValue(targetList[i], roleData.SkillDataBiSha[2], owner);
        }
    }

    /// <summary>
    /// 陆逊_驱虎
    /// </summary>
    private void LuXun(HeroManager owner, DataManager dataManager, RoleData roleData, List<HeroManager> targetList)
    {
        BuffAdd_Fire(targetList, owner);
        for (int i = targetList.Count - 1; i >= 0; i--)
        {
            SkillTool.DamagerHpSkillValue(targetList[i], roleData.SkillDataBiSha[2], owner);
        }
    }
    /// <summary>
    /// 小乔_绝情
    /// </summary>
    private void XiaoQiao(HeroManager owner, DataManager dataManager, RoleData roleData, List<HeroManager> targetList)
    {
        BuffAdd_Fire(targetList, owner);
        for (int i = targetList.Count - 1; i >= 0; i--)
        {
            SkillTool.DamagerHpSkillValue(targetList[i], roleData.SkillDataBiSha[2], owner);
        }
        Shake(25);
    }
    /// <summary>
    /// 吕蒙_疾袭
    /// </summary>
    private void LvMeng(HeroManager owner, DataManager dataManager, RoleData roleData, List<HeroManager> targetList)
    {
        BuffAdd_Fire(targetList, owner);
        for (int i = targetList.Count - 1; i >= 0; i--)
        {
            SkillTool.DamagerHpSkillValue(targetList[i], roleData.SkillDataBiSha[2], owner);
        }
    }

    /// <summary>
    /// 太史慈_奋神
    /// </summary>
    private void TaiShiCi(HeroManager owner, DataManager dataManager, RoleData roleData, List<HeroManager> targetList)
    {
        BuffAdd_Fire(targetList, owner);
        for (int i = targetList.Count - 1; i >= 0; i--)
        {
            SkillTool.DamagerHpSkillValue(targetList[i], roleData.SkillDataBiSha[2], owner);
        }
        // After fire and damage, the same list that was hit gets a critical change of [1] through
        // DurBuff for the default 8 seconds.
        StartCoroutine(DurBuff(Critical_Change, owner, targetList, roleData.SkillDataBiSha[1]));
    }

    /// <summary>
    /// 黄盖_其烈斐然
    /// </summary>
    private void HuangGai(HeroManager owner, DataManager dataManager, RoleData roleData, List<HeroManager> targetList)
    {
        // Self-cost of [1] percent of max HP, dealt with CanDie off so it cannot kill. Example:
        // 6000 max HP at 15 gives 900.
        var num = (int)(roleData.HpMax * roleData.SkillDataBiSha[1] * 0.01f);
        roleData.CanDie = false;
        SkillTool.DamagerHpSkillValue(owner, num, owner);
        roleData.CanDie = true;
        // Flat attack [2] with no timer in this method; SHuangGai only delays the label by 0.7
        // seconds.
        SkillTool.ATK_ChangValue(owner, roleData.SkillDataBiSha[2]);
        StartCoroutine(SHuangGai(owner));
    }

    IEnumerator SHuangGai(HeroManager owner)
    {
        yield return new WaitForSeconds(0.7f);
        LabelManager.Atk_up(owner);
    }

    /// <summary>
    /// 凌统_修罗
    /// </summary>
    private void LingTong(HeroManager owner, DataManager dataManager, RoleData roleData, List<HeroManager> targetList)
    {
        // Flat attack [2] now; SLingTong subtracts the same SkillDataBiSha[2] after 8 seconds,
        // rereading it at that time.
        SkillTool.ATK_ChangValue(owner, roleData.SkillDataBiSha[2]);
        LabelManager.Atks_up(owner);
        StartCoroutine(SLingTong(owner, dataManager, roleData, targetList));
    }

    IEnumerator SLingTong(HeroManager owner, DataManager dataManager, RoleData roleData, List<HeroManager> targetList)
    {
        yield return new WaitForSeconds(8);
        SkillTool.ATK_ChangValue(owner, -roleData.SkillDataBiSha[2]);
    }

    /// <summary>
    /// 大乔_单骑
    /// </summary>
    private void DaQiao(HeroManager owner, DataManager dataManager, RoleData roleData, List<HeroManager> targetList)
    {
        for (int i = targetList.Count - 1; i >= 0; i--)
        {
            SkillTool.DamagerHpSkillValue(targetList[i], roleData.SkillDataBiSha[2], owner);
        }
        // Shake(40) fires on 60 of the 101 possible rolls.
        Shake(40);
    }

    /// <summary>
    /// 甘宁_百骑劫魏营
    /// </summary>
    private void GanNing(HeroManager owner, DataManager dataManager, RoleData roleData, List<HeroManager> targetList)
    {
        for (int i = targetList.Count - 1; i >= 0; i--)
        {
            SkillTool.DamagerHpSkillValue(targetList[i], roleData.SkillDataBiSha[2], owner);
        }
    }

    /// <summary>
    /// 周泰_残躯
    /// </summary>
    private void ZhouTai(HeroManager owner, DataManager dataManager, RoleData roleData, List<HeroManager> targetList)
    {
        // Replaces the caster's shield value with [2]; CreateShield gets 5 as its second argument.
        owner.RoleData.Shield = roleData.SkillDataBiSha[2];
        owner.RoleData.CreateShield(owner, 5);
    }

    /// <summary>
    /// 张昭_残江
    /// </summary>
    private void ZhangZhao(HeroManager owner, DataManager dataManager, RoleData roleData, List<HeroManager> targetList)
    {
        if (TargetIsNull(targetList))
        {
            return;
        }

        for (int i = targetList.Count - 1; i >= 0; i--)
        {
            // The caster is skipped for the heal and cleanse but still gets the critical change
            // and label below, since those helpers take the whole list.
            if (targetList[i] == owner)
            {
                continue;
            }
            SkillTool.HpRecover(targetList[i], roleData.SkillDataBiSha[2], owner);
            SkillTool.ClearBuff(targetList[i]);
            BuffSystem.AddBuff_EffectHp(targetList[i]);
        }
        CriticalAdd(targetList, roleData.SkillDataBiSha[1]);
        CriticalAdd_Tips(targetList);
        // SkillEndBuff is hooked only while it has no subscriber at all, so this DataManager gets
        // at most one handler through here, and none if another one is already attached.
        if (dataManager.SkillEndBuff == null)
        {
            dataManager.SkillEndBuff += SZhangZhao;
        }
    }

    private void SZhangZhao(HeroManager owner, SkillBiSha.ProType proType, int val)
    {
        // The caster pays for the heal: it is left with at most 10 HP, never raised to it.
        owner.RoleData.Hp = Mathf.Min(owner.RoleData.Hp, 10);
    }

    /// <summary>
    /// 步练师_防微杜渐
    /// </summary>
    private void BuLianShi(HeroManager owner, DataManager dataManager, RoleData roleData, List<HeroManager> targetList)
    {
        // Hooks through GetComponent<DataManager>() on the owner; SBuLianshi unhooks through the
        // same call, so both refer to the same component.
        owner.GetComponent<DataManager>().CheckAfterHitEnemy += SBuLianshi;
    }

    private void SBuLianshi(HeroManager owner, DataManager dataManager, RoleData roleData, List<HeroManager> targetList)
    {
        // Stays hooked only while awakened; the first hit after awakening ends unhooks it.
        if (!owner.RoleData.HasJueXing)
        {
            owner.GetComponent<DataManager>().CheckAfterHitEnemy -= SBuLianshi;
            return;
        }
        // Heals targetList[0] by [2] with the heal effect; the list passed by the after-hit event
        // must hold at least one hero.
        SkillTool.HpRecover(targetList[0], roleData.SkillDataBiSha[2], owner);
        BuffSystem.AddBuff_EffectHp(targetList[0]);

        var targetData = roleData.Target.RoleData;
        if (targetData == null)
        {
            return;
        }

        // Fire is not rolled when the current target cannot burn or already burns.
        if (!targetData.CanFired || targetData.HasDebuffFire)
        {
            return;
        }

        // Random.Range(0, 100) gives 0..99, so the chance is exactly [1] percent. Example: [1] =
        // 30 fires on 30 of 100 rolls.
        var ran = UnityEngine.Random.Range(0, 100);
        if (ran < roleData.SkillDataBiSha[1])
        {
            BuffSystem.AddBuff_Fire(owner.RoleData.Target, SkillTool.GetFireTime(owner));
        }
    }

    /// <summary>
    /// 鲁肃_爻
    /// </summary>
    private void LuSu(HeroManager owner, DataManager dataManager, RoleData roleData, List<HeroManager> targetList)
    {
        BuffAdd_Fire(targetList, owner);
        for (int i = targetList.Count - 1; i >= 0; i--)
        {
            SkillTool.DamagerHpSkillValue(targetList[i], roleData.SkillDataBiSha[2], owner);
        }
    }

    /// <summary>
    /// 马忠_玄黄
    /// </summary>
    private void MaZhong(HeroManager owner, DataManager dataManager, RoleData roleData, List<HeroManager> targetList)
    {
        var targetData = targetList[0].GetComponent<RoleData>();
        // Execute threshold: at or below [1] percent of max HP the first target is killed
        // outright, otherwise it takes 1 point of skill damage. Example: max HP 5000 and [1] = 20
        // give a threshold of 1000.
        if (targetData.Hp <= targetData.HpMax * roleData.SkillDataBiSha[1] * 0.01f)
        {
            targetList[0].DataManager.MakeDie(owner);
        }
        else
        {
            SkillTool.DamagerHpSkillValue(targetList[0], 1, owner);
        }
    }

    #endregion


    #region 魏
    /// <summary>
    /// 诸葛瑾_舍身
    /// </summary>
    private void ZhuGeJin(HeroManager owner, DataManager dataManager, RoleData roleData, List<HeroManager> targetList)
    {
        // BuffAtkUp only adds the visual buff for DataSource.SkillBuffDuration. The actual flat
        // attack change of [2] lasts 15 seconds through DurBuff.
        BuffAtkUp(targetList, owner);

        StartCoroutine(DurBuff(Atk_ChangeValue, owner, targetList, roleData.SkillDataBiSha[2], 15));
    }


    /// <summary>
    /// 丁奉_斩勇
    /// </summary>
    private void DingFeng(HeroManager owner, DataManager dataManager, RoleData roleData, List<HeroManager> targetList)
    {
        for (int i = targetList.Count - 1; i >= 0; i--)
        {
            SkillTool.DamagerHpSkillValue(targetList[i], roleData.SkillDataBiSha[2], owner);
        }

    }

    /// <summary>
    /// 程普_愈剛
    /// </summary>
    private void ChengPu(HeroManager owner, DataManager dataManager, RoleData roleData, List<HeroManager> targetList)
    {
        for (int i = targetList.Count - 1; i >= 0; i--)
        {
            SkillTool.DamagerHpSkillValue(targetList[i], roleData.SkillDataBiSha[2], owner);
        }
    }
    /// <summary>
    /// 潘璋_孙拔
    /// </summary>
    /// <param name="owner"></param>
    /// <param name="dataManager"></param>
    /// <param name="roleData"></param>
    private void PanZhang(HeroManager owner, DataManager dataManager, RoleData roleData, List<HeroManager> targetList)
    {
        LabelManager.Atk_up(owner);
        // Uses the last SkillDataBiSha value whatever the list length; SPanZhang gets that exact
        // value, so its revert matches even if the data changes.
        var max = owner.RoleData.SkillDataBiSha.Count - 1;
        SkillTool.ATK_ChangValue(owner, owner.RoleData.SkillDataBiSha[max]);
        StartCoroutine(SPanZhang(owner, owner.RoleData.SkillDataBiSha[max]));
    }

    IEnumerator SPanZhang(HeroManager owner, int val)
    {
        yield return new WaitForSeconds(8);
        SkillTool.ATK_ChangValue(owner, -val);
    }
    /// <summary>
    /// 朱然_甲盾
    /// </summary>
    /// <param name="owner"></param>
    /// <param name="dataManager"></param>
    /// <param name="roleData"></param>
    private void ZhuRan(HeroManager owner, DataManager dataManager, RoleData roleData, List<HeroManager> targetList)
    {
        // Hooks SZhuRan onto the defence event and shows the reflect label; the hook stays until
        // awakening ends.
        dataManager.CheckDF += SZhuRan;
        LabelManager.FanShang_up(owner);
    }

    private void SZhuRan(HeroManager owner, DataManager dataManager, RoleData roleData, List<HeroManager> targetList)
    {
        // The handler unhooks itself on the first defence event after awakening ends.
        if (!owner.RoleData.HasJueXing)
        {
            dataManager.CheckDF -= SZhuRan;
            return;
        }
        // Reflects a flat [2] to whoever hit the caster, with the caster as source.
        var reDmg = roleData.SkillDataBiSha[2];
        SkillTool.ReflactionHp(roleData.DamageSource, reDmg, owner);
    }
    /// <summary>
    /// 徐盛_永固
    /// </summary>
    private void XuSheng(HeroManager owner, DataManager dataManager, RoleData roleData, List<HeroManager> targetList)
    {
        for (int i = targetList.Count - 1; i >= 0; i--)
        {
            SkillTool.DamagerHpSkillValue(targetList[i], roleData.SkillDataBiSha[2], owner);
        }
    }

    /// <summary>
    /// 曹操_宣武
    /// </summary>
    private void CaoCao(HeroManager owner, DataManager dataManager, RoleData roleData, List<HeroManager> targetList)
    {
        for (int i = targetList.Count - 1; i >= 0; i--)
        {
            SkillTool.DamagerHpSkillValue(targetList[i], roleData.SkillDataBiSha[2], owner);
        }
        BuffAdd_Ice(targetList, owner);
    }
    /// <summary>
    /// 曹丕_屯田
    /// </summary>
    private void CaoPi(HeroManager owner, DataManager dataManager, RoleData roleData, List<HeroManager> targetList)
    {
        // Here [1] is the buff duration in seconds and [2] the PassDamage amount. Skill_ChangValue
        // hooks MySkillBiSha, so the effect only shows when that event is raised.
        StartCoroutine(DurBuff(Skill_ChangValue, owner, targetList, roleData.SkillDataBiSha[2], roleData.SkillDataBiSha[1]));
    }

    /// <summary>
    /// 郭嘉_识破
    /// </summary>
    private void GuoJia(HeroManager owner, DataManager dataManager, RoleData roleData, List<HeroManager> targetList)
    {
        BuffAdd_Ice(targetList, owner);
        for (int i = targetList.Count - 1; i >= 0; i--)
        {
            SkillTool.DamagerHpSkillValue(targetList[i], roleData.SkillDataBiSha[2], owner);
        }
    }

    /// <summary>
    /// 司马懿_狡兔
    /// </summary>
    private void SiMaYi(HeroManager owner, DataManager dataManager, RoleData roleData, List<HeroManager> targetList)
    {
        BuffAdd_Ice(targetList, owner);
        for (int i = targetList.Count - 1; i >= 0; i--)
        {
            SkillTool.DamagerHpSkillValue(targetList[i], roleData.SkillDataBiSha[2], owner);
        }
    }

    /// <summary>
    /// 张辽_奇袭
    /// </summary>
    private void ZhangLiao(HeroManager owner, DataManager dataManager, RoleData roleData, List<HeroManager> targetList)
    {
        for (int i = targetList.Count - 1; i >= 0; i--)
        {
            SkillTool.DamagerHpSkillValue(targetList[i], roleData.SkillDataBiSha[2], owner);
        }
        // Same single-subscriber rule as ZhangZhao: SZhangLiao is hooked only if SkillEndBuff is
        // still empty.
        if (dataManager.SkillEndBuff == null)
        {
            dataManager.SkillEndBuff += SZhangLiao;
        }
    }

    private void SZhangLiao(HeroManager owner, SkillBiSha.ProType proType, int val)
    {
        // Checks only the first entry of owner.SkillTargets. If that hero is dead when the skill
        // ends, the caster gains [1] percent attack through AtkAdd, with no timer.
        var temp = owner.SkillTargets[0];
        var targetTHero = temp.GetComponent<HeroManager>();
        if (targetTHero.State == HeroManager.MyState.Die)
        {
            AtkAdd(owner, owner.RoleData.SkillDataBiSha[1]);
        }
    }
    /// <summary>
    /// 典韦_阵死
    /// </summary>
    private void DianWei(HeroManager owner, DataManager dataManager, RoleData roleData, List<HeroManager> targetList)
    {
        // Same reflect pattern as ZhuRan: hooked onto CheckDF, unhooked by its own handler when
        // awakening ends.
        dataManager.CheckDF += SDianWei;
        LabelManager.FanShang_up(owner);
    }

    private void SDianWei(HeroManager owner, DataManager dataManager, RoleData roleData, List<HeroManager> targetList)
    {
        if (!owner.RoleData.HasJueXing)
        {
            dataManager.CheckDF -= SDianWei;
            return;
        }
        var reDmg = roleData.SkillDataBiSha[2];
        SkillTool.ReflactionHp(roleData.DamageSource, reDmg, owner);
    }

    /// <summary>
    /// 许褚_死战
    /// </summary>
    private void XuChu(HeroManager owner, DataManager dataManager, RoleData roleData, List<HeroManager> targetList)
    {
        // Single-target hit; SXuChu is then hooked with the same single-subscriber rule as the
        // other SkillEndBuff users.
        SkillTool.DamagerHpSkillValue(targetList[0], roleData.SkillDataBiSha[2], owner);
        if (dataManager.SkillEndBuff == null)
        {
            dataManager.SkillEndBuff += SXuChu;
        }
    }

    private void SXuChu(HeroManager owner, SkillBiSha.ProType proType, int val)
    {
        // If the first skill target is dead when the skill ends, the caster's cooldown gets
        // CdFightUp by [1] plus the speed-up label.
        var temp = owner.SkillTargets[0];
        var targetHero = temp.GetComponent<HeroManager>();
        if (targetHero.State == HeroManager.MyState.Die)
        {
            SubCd(owner, owner.RoleData.SkillDataBiSha[1]);
            LabelManager.SkillCd_up(owner);
        }
    }

    /// <summary>
    /// 甄姬_恨天
    /// </summary>
    private void ZhenJi(HeroManager owner, DataManager dataManager, RoleData roleData, List<HeroManager> targetList)
    {
        BuffAdd_Ice(targetList, owner);
        for (int i = targetList.Count - 1; i >= 0; i--)
        {
            SkillTool.DamagerHpSkillValue(targetList[i], roleData.SkillDataBiSha[2], owner);
        }
        Shake(25);
    }

    /// <summary>
    /// 荀彧_坚壁
    /// </summary>
    private void XunYu(HeroManager owner, DataManager dataManager, RoleData roleData, List<HeroManager> targetList)
    {
        var tempList = owner.RoleData.Team.MyHeros;
        // Teams of three or fewer are all healed by [2].
        if (tempList.Count <= 3)
        {
            for (int i = tempList.Count - 1; i >= 0; i--)
            {
                SkillTool.HpRecover(tempList[i], owner.RoleData.SkillDataBiSha[2], owner);
                BuffSystem.AddBuff_EffectHp(tempList[i]);
            }
        }
        else
        {
            // Sorts a copy so the team list keeps its order. Ascending HP ratio with float
            // division puts the most hurt first, and the first three are healed. Example: ratios
            // 0.9, 0.2, 0.5 and 0.7 heal the heroes at 0.2, 0.5 and 0.7.
            var tempList2 = new List<HeroManager>(tempList);
            tempList2.Sort((left, right) =>
            {
                return ((float)left.RoleData.Hp / left.RoleData.HpMax).CompareTo((float)right.RoleData.Hp / right.RoleData.HpMax);
            });

            for (int i = 0; i < 3; i++)
            {
                SkillTool.HpRecover(tempList2[i], owner.RoleData.SkillDataBiSha[2], owner);
                BuffSystem.AddBuff_EffectHp(tempList2[i]);
            }
        }
    }

    /// <summary>
    /// 曹仁_守城
    /// </summary>
    private void CaoRen(HeroManager owner, DataManager dataManager, RoleData roleData, List<HeroManager> targetList)
    {
        StartCoroutine(SCaoRen(owner));
    }

    IEnumerator SCaoRen(HeroManager owner)
    {
        // Reflection lasts 8 seconds: SCaoRen2 is hooked onto CheckDF here and unhooked after the
        // wait.
        owner.DataManager.CheckDF += SCaoRen2;
        yield return new WaitForSeconds(8);
        owner.DataManager.CheckDF -= SCaoRen2;
    }

    private void SCaoRen2(HeroManager owner, DataManager data, RoleData roleData,
        List<HeroManager> targetList)
    {
        // Each hit taken reflects the caster's SkillDataBiSha[2] to the damage source.
        SkillTool.ReflactionHp(owner.RoleData.DamageSource, owner.RoleData.SkillDataBiSha[2], owner);
    }

    private void SCaoRen(HeroManager owner, DataManager dataManager, RoleData roleData, List<HeroManager> targetList)
    {
        // This overload rolls 0..99 against [1], so the source is frozen with [1] percent chance,
        // for the caster's ice duration.
        var isok = UnityEngine.Random.Range(0, 100);
        if (isok < roleData.SkillDataBiSha[1])
        {
            BuffSystem.AddBuff_Ice(roleData.DamageSource, SkillTool.GetIceTime(owner));
        }
    }

    /// <summary>
    /// 贾诩_鸩羽
    /// </summary>
    private void JiaXu(HeroManager owner, DataManager dataManager, RoleData roleData, List<HeroManager> targetList)
    {
        // Only a null list is skipped; an empty one still throws at index 0.
        if (targetList != null)
        {
            targetList[0].DataManager.MakeDie(owner);
        }

        // Then every hero on the current enemy team takes [2], including the one just killed.
        var tartget = owner.RoleData.Team.CurentEnemyTeam.MyHeros;
        for (int i = tartget.Count - 1; i >= 0; i--)
        {
            SkillTool.DamagerHpSkillValue(tartget[i], roleData.SkillDataBiSha[2], owner);
        }
    }

    /// <summary>
    /// 于禁_缚虎
    /// </summary>
    private void YuJin(HeroManager owner, DataManager dataManager, RoleData roleData, List<HeroManager> targetList)
    {
        for (int i = targetList.Count - 1; i >= 0; i--)
        {
            SkillTool.DamagerHpSkillValue(targetList[i], roleData.SkillDataBiSha[2], owner);
        }
        // After the damage, a self percent attack buff of [1] through DurBuff, then a shake on 60
        // of 101 rolls.
        StartCoroutine(DurBuff(Atk_ChangePoint, owner, new List<HeroManager>() { owner }, roleData.SkillDataBiSha[1], DataSource.SkillBuffDuration));
        Shake(40);
    }

    /// <summary>
    /// 夏侯惇_破魔
    /// </summary>
    private void XiaHouDun(HeroManager owner, DataManager dataManager, RoleData roleData, List<HeroManager> targetList)
    {
        for (int i = targetList.Count - 1; i >= 0; i--)
        {
            SkillTool.DamagerHpSkillValue(targetList[i], roleData.SkillDataBiSha[2], owner);
        }
    }

    /// <summary>
    /// 蔡文姬_胡笳
    /// </summary>
    private void CaiWenJi(HeroManager owner, DataManager dataManager, RoleData roleData, List<HeroManager> targetList)
    {
        BuffAdd_Ice(targetList, owner);
        for (int i = targetList.Count - 1; i >= 0; i--)
        {
            SkillTool.DamagerHpSkillValue(targetList[i], roleData.SkillDataBiSha[2], owner);
        }
    }
    /// <summary>
    /// Waits six counted seconds: a 1-second wait that ends while AnimationTimeNor is false is not
    /// counted, so pauses stretch the wait. It then takes val percent attack off the target.
    /// </summary>
    IEnumerator SCaiWenJi(HeroManager target, int val)
    {
        var time = 0;
        while (true)
        {
            yield return new WaitForSeconds(1);
            if (!DataSource.AnimationTimeNor)
            {
                continue;
            }

            time++;
            if (time >= 6)
            {
                break;
            }
        }
        SkillTool.ATK_ChangePoint(target, -val);
    }

    /// <summary>
    /// 夏侯渊_急袭
    /// </summary>
    private void XiaHouYuan(HeroManager owner, DataManager dataManager, RoleData roleData, List<HeroManager> targetList)
    {
        for (int i = targetList.Count - 1; i >= 0; i--)
        {
            SkillTool.DamagerHpSkillValue(targetList[i], roleData.SkillDataBiSha[2], owner);
        }
    }

    /// <summary>
    /// 徐晃_禁绝
    /// </summary>
    private void XuHuang(HeroManager owner, DataManager dataManager, RoleData roleData, List<HeroManager> targetList)
    {
        SkillTool.DamagerHpSkillValue(targetList[0], roleData.SkillDataBiSha[2], owner);
        // Only the first target is damaged, but the critical buff goes to the whole list.
        StartCoroutine(DurBuff(Critical_Change, owner, targetList, roleData.SkillDataBiSha[1]));
    }

    /// <summary>
    /// 张郃_亟行
    /// </summary>
    private void ZhangHe(HeroManager owner, DataManager dataManager, RoleData roleData, List<HeroManager> targetList)
    {
        for (int i = targetList.Count - 1; i >= 0; i--)
        {
            SkillTool.DamagerHpSkillValue(targetList[i], roleData.SkillDataBiSha[2], owner);
        }
        // Self dodge buff of [1] for DataSource.SkillBuffDuration.
        StartCoroutine(DurBuff(Dodge_Change, owner, new List<HeroManager>() { owner }, roleData.SkillDataBiSha[1], DataSource.SkillBuffDuration));
    }

    #endregion



    #region 群
    /// <summary>
    /// 庞德_勇斗
    /// </summary>
    private void PangDe(HeroManager owner, DataManager dataManager, RoleData roleData, List<HeroManager> targetList)
    {
        // Critical change [1] on the caster, while the label shown is the critical-add one.
        // SPangDe then adds damage on each critical while awakened.
        CriticalAdd(owner, roleData.SkillDataBiSha[1]);
        LabelManager.CriticalAdd_up(owner);
        owner.DataManager.CheckCritical += SPangDe;

    }

    private void SPangDe(HeroManager owner, DataManager dataManager, RoleData roleData,
        List<HeroManager> targetList)
    {
        // Unhooks itself on the first critical after awakening ends.
        if (!owner.RoleData.HasJueXing)
        {
            owner.DataManager.CheckCritical -= SPangDe;
            return;
        }
        // Each critical while awakened adds [2] to PassDamage.
        owner.RoleData.PassDamage += owner.RoleData.SkillDataBiSha[2];
    }

    /// <summary>
    /// 李典_起疾
    /// </summary>
    private void LiDian(HeroManager owner, DataManager dataManager, RoleData roleData, List<HeroManager> targetList)
    {
        for (int i = targetList.Count - 1; i >= 0; i--)
        {
            SkillTool.DamagerHpSkillValue(targetList[i], roleData.SkillDataBiSha[2], owner);
        }
    }

    /// <summary>
    /// 乐进_突刺
    /// </summary>
    private void LeJin(HeroManager owner, DataManager dataManager, RoleData roleData, List<HeroManager> targetList)
    {
        for (int i = targetList.Count - 1; i >= 0; i--)
        {
            SkillTool.DamagerHpSkillValue(targetList[i], roleData.SkillDataBiSha[2], owner);
        }

        // Self attack-speed buff of [1] for DataSource.SkillBuffDuration, after the damage.
        StartCoroutine(DurBuff(Atks_Change, owner, new List<HeroManager>() { owner }, roleData.SkillDataBiSha[1], DataSource.SkillBuffDuration));
    }

    /// <summary>
    /// 陈宇_计定
    /// </summary>
    private void ChengYu(HeroManager owner, DataManager dataManager, RoleData roleData, List<HeroManager> targetList)
    {
        var target = targetList[0];
        // The element is null-checked, but the list itself must still hold at least one entry.
        if (target != null)
        {
            SkillTool.DamagerHpSkillValue(target, roleData.SkillDataBiSha[2], owner);
        }
    }
    #endregion

    #region 其他武将
    /// <summary>
    /// 荀攸_急救
    /// </summary>
    private void XunYou(HeroManager owner, DataManager dataManager, RoleData roleData, List<HeroManager> targetList)
    {
        for (int i = targetList.Count - 1; i >= 0; i--)
        {
            // Heal [2], heal effect, then cleanse, in that order on each target.
            SkillTool.HpRecover(targetList[i], roleData.SkillDataBiSha[2], owner);
            BuffSystem.AddBuff_EffectHp(targetList[i]);
            SkillTool.ClearBuff(targetList[i]);
        }
    }

    /// <summary>
    /// 杨修_机明
    /// </summary>
    private void YangXiu(HeroManager owner, DataManager dataManager, RoleData roleData, List<HeroManager> targetList)
    {
        for (int i = targetList.Count - 1; i >= 0; i--)
        {
            SkillTool.DamagerHpSkillValue(targetList[i], roleData.SkillDataBiSha[2], owner);
        }
    }

    /// <summary>
    /// 邓艾_贯穿
    /// </summary>
    private void DengAi(HeroManager owner, DataManager dataManager, RoleData roleData, List<HeroManager> targetList)
    {
        for (int i = targetList.Count - 1; i >= 0; i--)
        {
            // Flat attack [2] for every target with no timer. The label goes only on the caster,
            // who also gets attack speed [1].
            SkillTool.ATK_ChangValue(targetList[i], roleData.SkillDataBiSha[2]);
        }
        LabelManager.Atk_up(owner);
        AtksAdd(owner, roleData.SkillDataBiSha[1]);
    }

    /// <summary>
    /// 吕布_苍璧奇兵 吕灵姬_苍璧奇兵
    /// </summary>
    private void LvBu(HeroManager owner, DataManager dataManager, RoleData roleData, List<HeroManager> targetList)
    {
        // Percent attack [1] and then flat [2], both untimed; the log shows the resulting attack.
        SkillTool.ATK_ChangePoint(owner, roleData.SkillDataBiSha[1]);
        SkillTool.ATK_ChangValue(owner, roleData.SkillDataBiSha[2]);

        Debug.Log($"{owner.RoleData.Name} atk:{ owner.RoleData.ATK}");
    }

    /// <summary>
    /// 貂蝉_红鸾
    /// </summary>
    private void DiaoChan(HeroManager owner, DataManager dataManager, RoleData roleData, List<HeroManager> targetList)
    {
        BuffAdd_Tunder(targetList, owner);
        for (int i = targetList.Count - 1; i >= 0; i--)
        {
            SkillTool.DamagerHpSkillValue(targetList[i], roleData.SkillDataBiSha[2], owner);
        }
        // The attack-speed buff of [1] goes to the heroes from Horizontal(), not to the damaged
        // targets.
        var hor = owner.TargetSelect.Horizontal();
        Shake(25);
        StartCoroutine(DurBuff(Atks_Change, owner, hor, roleData.SkillDataBiSha[1], DataSource.SkillBuffDuration));
    }

    /// <summary>
    /// Same six-counted-seconds wait as SCaiWenJi. With criticl set, the amount removed is doubled
    /// before it is taken off each hero's attack speed.
    /// </summary>
    IEnumerator SDiaoChan(List<HeroManager> targetlist, int val, bool criticl = false)
    {
        float time = 0;
        while (true)
        {
            yield return new WaitForSeconds(1);
            if (!DataSource.AnimationTimeNor)
            {
                continue;
            }
            time++;
            if (time >= 6)
            {
                break;
            }
        }

        if (criticl)
        {
            val *= 2;
        }

        for (int i = targetlist.Count - 1; i >= 0; i--)
        {
            SkillTool.ATKS_Change(targetlist[i], -val);
        }
    }

    /// <summary>
    /// 董卓_蚁噬
    /// </summary>
    private void DongZhuo(HeroManager owner, DataManager dataManager, RoleData roleData, List<HeroManager> targetList)
    {
        // Kills the first target outright, then deals [2] to every hero in targetList, the killed
        // one included.
        targetList[0].DataManager.MakeDie(owner);
        var tartget = owner.RoleData.Team.CurentEnemyTeam.MyHeros;
        for (int i = targetList.Count - 1; i >= 0; i--)
        {
            SkillTool.DamagerHpSkillValue(targetList[i], roleData.SkillDataBiSha[2], owner);
        }
    }

    /// <summary>
    /// 项羽_战意
    /// </summary>
    private void XiangYu(HeroManager owner, DataManager dataManager, RoleData roleData, List<HeroManager> targetList)
    {
        // The passed list is replaced by the current enemy heroes, so the caller's targets are
        // ignored.
        targetList = owner.RoleData.Team.CurentEnemyHeros;
        for (int i = targetList.Count - 1; i >= 0; i--)
        {
            SkillTool.DamagerHpSkillValue(targetList[i], roleData.SkillDataBiSha[2], owner);
        }

        var my = owner.RoleData.Team.MyHeros;
        for (int i = my.Count - 1; i >= 0; i--)
        {
            // Every own hero, the caster included, loses [1] percent of current HP by writing Hp
            // directly, so no damage handling runs. Example: Hp 3000 and [1] = 10 lose 300.
            my[i].RoleData.Hp -= (int)(my[i].RoleData.Hp * roleData.SkillDataBiSha[1] * 0.01f);
        }
    }

    /// <summary>
    /// 韩信_明胆
    /// </summary>
    private void HanXin(HeroManager owner, DataManager dataManager, RoleData roleData, List<HeroManager> targetList)
    {
        var my = roleData.Team.MyHeros;
        // Targets lose [2] flat attack while the own team gains [2] for the default 8 seconds. The
        // negative apply shows the down label, and the revert restores it silently.
        StartCoroutine(DurBuff(Atk_ChangeValue, owner, targetList, -roleData.SkillDataBiSha[2]));
        StartCoroutine(DurBuff(Atk_ChangeValue, owner, my, roleData.SkillDataBiSha[2]));
    }

    /// <summary>
    /// 张良_布幔
    /// </summary>
    private void ZhangLiang(HeroManager owner, DataManager dataManager, RoleData roleData, List<HeroManager> targetList)
    {
        // Same as CaoPi: [1] is the duration and [2] the PassDamage amount hooked onto
        // MySkillBiSha.
        StartCoroutine(DurBuff(Skill_ChangValue, owner, targetList, roleData.SkillDataBiSha[2], roleData.SkillDataBiSha[1]));
    }

    /// <summary>
    /// 姜子牙_暗渊
    /// </summary>
    private void JiangZiYa(HeroManager owner, DataManager dataManager, RoleData roleData, List<HeroManager> targetList)
    {
        BuffAdd_Tunder(targetList, owner);
        // The damage is the GetMySkillDamage result for [2] plus [2] again, and the same sum goes
        // to every target.
        var damage = SkillTool.GetMySkillDamage(owner, roleData.SkillDataBiSha[2]);
        for (int i = targetList.Count - 1; i >= 0; i--)
        {
            SkillTool.DamagerHpSkillValue(targetList[i], damage + roleData.SkillDataBiSha[2], owner);
        }
    }

    /// <summary>
    /// 刘邦_约法
    /// </summary>
    private void LiuBang(HeroManager owner, DataManager dataManager, RoleData roleData, List<HeroManager> targetList)
    {
        SkillTool.DamagerHpSkillValue(targetList[0], roleData.SkillDataBiSha[2], owner);
        if (dataManager.SkillEndBuff == null)
        {
            dataManager.SkillEndBuff += SLiuBang;
        }
    }

    private void SLiuBang(HeroManager owner, SkillBiSha.ProType proType, int val)
    {
        var temp = owner.SkillTargets[0];
        var targetHero = temp.GetComponent<HeroManager>();
        if (targetHero.State == HeroManager.MyState.Die)
        {
            // A kill by the first skill target at skill end gives CdFightUp by a fixed 100, with
            // no label.
            SubCd(owner, 100);
        }
    }


    /// <summary>
    /// 袁绍_盟誓
    /// </summary>
    private void YuanShao(HeroManager owner, DataManager dataManager, RoleData roleData, List<HeroManager> targetList)
    {
        BuffAdd_Tunder(targetList, owner);
        for (int i = targetList.Count - 1; i >= 0; i--)
        {
            SkillTool.DamagerHpSkillValue(targetList[i], roleData.SkillDataBiSha[2], owner);
        }
        // After thunder and damage, the white flash plays; YanLiang and WenChou below do the same.
        WhiteEf();
    }

    /// <summary>
    /// 张角_惊惧
    /// </summary>
    private void ZhangJiao(HeroManager owner, DataManager dataManager, RoleData roleData, List<HeroManager> targetList)
    {
        var mytar = roleData.Team.MyHeros;
        targetList = roleData.Team.CurentEnemyHeros;
        // Enemies lose [1] attack speed while the own team gains [2] flat attack, both for the
        // default 8 seconds.
        StartCoroutine(DurBuff(Atks_Change, owner, targetList, -roleData.SkillDataBiSha[1]));
        StartCoroutine(DurBuff(Atk_ChangeValue, owner, mytar, roleData.SkillDataBiSha[2]));
    }


    /// <summary>
    /// 孟获_戎
    /// </summary>
    /// <param name="owner"></param>
    /// <param name="dataManager"></param>
    /// <param name="roleData"></param>
    private void MengHuo(HeroManager owner, DataManager dataManager, RoleData roleData, List<HeroManager> targetList)
    {
        dataManager.CheckDF += SZhuRongFuRen;
    }

    /// <summary>
    /// 祝融夫人_燎原
    /// </summary>
    private void ZhuRongFuRen(HeroManager owner, DataManager dataManager, RoleData roleData, List<HeroManager> targetList)
    {
        // Hooks SZhuRongFuRen onto the after-hit event; the handler unhooks itself once awakening
        // ends.
        owner.DataManager.CheckAfterHitEnemy += SZhuRongFuRen;
    }

    private void SZhuRongFuRen(HeroManager owner, DataManager dataManager, RoleData roleData, List<HeroManager> targetList)
    {
        if (!owner.RoleData.HasJueXing)
        {
            owner.DataManager.CheckAfterHitEnemy -= SZhuRongFuRen;
            return;
        }
        // Picks the hero returned by HpMaxHightOne for Type.owner before rolling.
        var tar = owner.TargetSelect.HpMaxHightOne(TargetSelect.Type.owner);
        // Roll 0..100 against [1], so the chance is [1] in 101. Example: [1] = 50 heals on 50 of
        // 101 rolls.
        var ran = UnityEngine.Random.Range(0, 101);
        if (ran < roleData.SkillDataBiSha[1])
        {
            SkillTool.HpRecover(tar, roleData.SkillDataBiSha[2], owner);
            BuffSystem.AddBuff_EffectHp(tar);
        }
    }

    /// <summary>
    /// 左慈_遁世
    /// </summary>
    private void ZuoCi(HeroManager owner, DataManager dataManager, RoleData roleData, List<HeroManager> targetList)
    {
        // Swaps current HP with the first target, then damages it by [2]. Example: caster 800 and
        // target 5000 become 5000 and 800 before the hit.
        var preHp = targetList[0].RoleData;
        int cacheHp = preHp.Hp;
        preHp.Hp = roleData.Hp;
        roleData.Hp = cacheHp;
        SkillTool.DamagerHpSkillValue(targetList[0], roleData.SkillDataBiSha[2], owner);
    }

    /// <summary>
    /// 华佗_回春
    /// </summary>
    private void HuaTuo(HeroManager owner, DataManager dataManager, RoleData roleData, List<HeroManager> targetList)
    {
        // Heal [2], heal effect, then cleanse on each target.
        for (int i = targetList.Count - 1; i >= 0; i--)
        {
            SkillTool.HpRecover(targetList[i], roleData.SkillDataBiSha[2], owner);
            BuffSystem.AddBuff_EffectHp(targetList[i]);
            SkillTool.ClearBuff(targetList[i]);
        }
    }

    private void SHuaTuo(HeroManager owner, DataManager dataManager, RoleData roleData, List<HeroManager> targetList)
    {
    }

    /// <summary>
    /// 颜良_威名
    /// </summary>
    private void YanLiang(HeroManager owner, DataManager dataManager, RoleData roleData,
		 List<HeroManager> targetList)
    {
        BuffAdd_Tunder(targetList, owner);
        for (int i = targetList.Count - 1; i >= 0; i--)
        {
            SkillTool.DamagerHpSkillValue(targetList[i], roleData.SkillDataBiSha[2], owner);
        }
        WhiteEf();

    }

	/// <summary>
	/// 文丑_威名
	/// </summary>
	private void WenChou(HeroManager owner, DataManager dataManager, RoleData roleData,
		List<HeroManager> targetList)
	{
		BuffAdd_Tunder(targetList, owner);
		for (int i = targetList.Count - 1; i >= 0; i--)
		{
			SkillTool.DamagerHpSkillValue(targetList[i], roleData.SkillDataBiSha[2], owner);
		}
		WhiteEf();
	}

    /// <summary>
    /// 于吉_聚源
    /// </summary>
    private void YuJi(HeroManager owner, DataManager dataManager, RoleData roleData, List<HeroManager> targetList)
    {
        // The caster heals [1] percent of its max HP with no effect. Every other target gets a
        // flat [2], the effect and a cleanse.
        HpRecover(owner, roleData.SkillDataBiSha[1]);
        for (int i = targetList.Count - 1; i >= 0; i--)
        {
            if (targetList[i] == owner)
            {
                continue;
            }
            SkillTool.HpRecover(targetList[i], roleData.SkillDataBiSha[2], owner);
            BuffSystem.AddBuff_EffectHp(targetList[i]);
            SkillTool.ClearBuff(targetList[i]);
        }
    }
    /// <summary>
    /// 陈宫_邪谋
    /// </summary>
    private void ChenGong(HeroManager owner, DataManager dataManager, RoleData roleData, List<HeroManager> targetList)
    {
        // Only the first target gets the life-steal window; [1] is the life-steal amount and [2]
        // the per-hit heal cap.
        StartCoroutine(SChenGong(targetList[0], roleData.SkillDataBiSha[1], roleData.SkillDataBiSha[2]));
    }

    /// <summary>
    /// Per-hit heal cap for SChenGong2. It is one shared field, so a newer ChenGong cast changes
    /// the cap for any window still open.
    /// </summary>
    private int _maxChengong = 0;
    IEnumerator SChenGong(HeroManager hero, int val, int max)
    {
        // Adds life-steal val to the hero and hooks SChenGong2 for 5 seconds. The life-steal
        // change itself is not reverted in this coroutine.
        _maxChengong = max;
        SkillTool.XiXue(hero, val);
        hero.DataManager.CheckAfterHitEnemy += SChenGong2;
        yield return new WaitForSeconds(5);
        hero.DataManager.CheckAfterHitEnemy -= SChenGong2;
    }

    private void SChenGong2(HeroManager owner, DataManager data, RoleData roledata, List<HeroManager> targetList)
    {
        // Per hit, the heal is MakeDamage × _aXiXue truncated, capped at _maxChengong. Example:
        // 1000 × 0.2 = 200 with a cap of 150 heals 150.
        var val = (int)(roledata.MakeDamage * roledata._aXiXue);
        SkillTool.HpRecover(owner, val >= (_maxChengong) ? _maxChengong : val);
        BuffSystem.AddBuff_EffectHp(owner);
    }

    /// <summary>
    /// 田丰_灵魂
    /// </summary>
    private void TianFeng(HeroManager owner, DataManager dataManager, RoleData roleData, List<HeroManager> targetList)
    {
        // The heal is [1] percent of the caster's attack, truncated, plus [2]. Example: ATK 600
        // and [1] = 50 give 300 + [2].
        var add = owner.RoleData.ATK * roleData.SkillDataBiSha[1] * 0.01f;
        for (int i = targetList.Count - 1; i >= 0; i--)
        {
            SkillTool.HpRecover(targetList[i], (int)add + roleData.SkillDataBiSha[2], owner);
            BuffSystem.AddBuff_EffectHp(targetList[i]);
            SkillTool.ClearBuff(targetList[i]);
        }
    }

    /// <summary>
    /// 张宝_威名
    /// </summary>
    private void ZhangBao1(HeroManager owner, DataManager dataManager, RoleData roleData, List<HeroManager> targetList)
    {
        BuffAdd_Tunder(targetList, owner);
        for (int i = targetList.Count - 1; i >= 0; i--)
        {
            SkillTool.DamagerHpSkillValue(targetList[i], roleData.SkillDataBiSha[2], owner);
        }
    }

    /// <summary>
    /// 张梁_威名
    /// </summary>
    private void ZhangLiang1(HeroManager owner, DataManager dataManager, RoleData roleData, List<HeroManager> targetList)
    {
        BuffAdd_Tunder(targetList, owner);
        for (int i = targetList.Count - 1; i >= 0; i--)
        {
            SkillTool.DamagerHpSkillValue(targetList[i], roleData.SkillDataBiSha[2], owner);
        }
    }

    /// <summary>
    /// 刘表_规威
    /// </summary>
    private void LiuBiao(HeroManager owner, DataManager dataManager, RoleData roleData, List<HeroManager> targetList)
    {
        StartCoroutine(SLiuBiao(targetList, roleData.SkillDataBiSha[2]));
    }

    IEnumerator SLiuBiao(List<HeroManager> targetList, int value1)
    {
        // Subtracts value1 from each target's HurtDamage once.
        for (int i = targetList.Count - 1; i >= 0; i--)
        {
            targetList[i].RoleData.HurtDamage -= value1;
        }
        yield return new WaitForSeconds(6);
    }

    /// <summary>
    /// 华雄_赤沙
    /// </summary>
    private void HuaXiong(HeroManager owner, DataManager dataManager, RoleData roleData, List<HeroManager> targetList)
    {
        // Flat attack [2] and critical [1] for 8 seconds; SHuaXiong rereads the owner's
        // SkillDataBiSha when reverting, so those values must stay unchanged in between.
        SkillTool.ATK_ChangValue(owner, roleData.SkillDataBiSha[2]);
        SkillTool.Critical_Change(owner, roleData.SkillDataBiSha[1]);
        LabelManager.Atk_up(owner);
        StartCoroutine(SHuaXiong(owner));
    }

    IEnumerator SHuaXiong(HeroManager owner)
    {
        yield return new WaitForSeconds(8);
        SkillTool.ATK_ChangValue(owner, -owner.RoleData.SkillDataBiSha[2]);
        SkillTool.Critical_Change(owner, -owner.RoleData.SkillDataBiSha[1]);
    }

    /// <summary>
    /// 潘凤_惧敌
    /// </summary>
    private void PanFeng(HeroManager owner, DataManager dataManager, RoleData roleData, List<HeroManager> targetList)
    {
        // Heal [1] percent of max HP now, then a self flat attack buff of [2] for
        // DataSource.SkillBuffDuration.
        SkillTool.HpRecoverHpMAXPoint(owner, roleData.SkillDataBiSha[1]);
        var tar = new List<HeroManager>() { owner };
        StartCoroutine(DurBuff(Atk_ChangeValue, owner, tar, roleData.SkillDataBiSha[2], DataSource.SkillBuffDuration));
    }

    #endregion

    #region 郡国无双

    /// <summary>
    /// 无咎无誉_五遁威势
    /// </summary>
    private void WuDunWeiShi(HeroManager owner, DataManager dataManager, RoleData roleData, List<HeroManager> targetList)
    {
    }

    /// <summary>
    /// 陷陈死士_必死阵型
    /// </summary>
    private void XianZhenSiShi(HeroManager owner, DataManager dataManager, RoleData roleData, List<HeroManager> targetList)
    {
    }

    /// <summary>
    /// 大戟武士_大戟之舞
    /// </summary>
    private void DaJiShi(HeroManager owner, DataManager dataManager, RoleData roleData, List<HeroManager> targetList)
    {
    }

    /// <summary>
    /// 铁壁虚衔_王者之师
    /// </summary>
    private void TieBiKongXian(HeroManager owner, DataManager dataManager, RoleData roleData, List<HeroManager> targetList)
    {
    }

    /// <summary>
    /// 连弩军兵_连弩射击
    /// </summary>
    private void LianNuJiBing(HeroManager owner, DataManager dataManager, RoleData roleData, List<HeroManager> targetList)
    {
        // SkillDataBiSha[2] serves both as the critical change and as the PassDamage bonus per
        // critical.
        SkillTool.Critical_Change(owner, roleData.SkillDataBiSha[2]);
        // An anonymous lambda cannot be unhooked with -=, so this bonus stays on the event for as
        // long as the DataManager lives. Each call adds another copy, and the bonus then stacks
        // per critical.
        owner.DataManager.CheckCritical += ((myowner, y, z, u) =>
        {
            myowner.RoleData.PassDamage += roleData.SkillDataBiSha[2];
        });
    }

    /// <summary>
    /// 冥底兽_白骨鬼刃
    /// </summary>
    private void MingDiShou(HeroManager owner, DataManager dataManager, RoleData roleData, List<HeroManager> targetList)
    {
        // Hooks SMingDiShou onto the after-hit event with no unhook condition of its own.
        owner.DataManager.CheckAfterHitEnemy += SMingDiShou;
    }

    private void SMingDiShou(HeroManager owner, DataManager dataManager, RoleData roleData, List<HeroManager> targetList)
    {
        // Roll 0..100 against [2], so [2] is both the chance out of 101 and the damage dealt with
        // the poison.
        var ran = UnityEngine.Random.Range(0, 101);
        if (ran < roleData.SkillDataBiSha[2])
        {
            BuffSystem.AddBuff_Poinson(roleData.Target, SkillTool.GetPoisonTime(owner));
            SkillTool.DamagerHpSkillValue(roleData.Target, roleData.SkillDataBiSha[2], owner);
        }
    }

    /// <summary>
    /// 虎豮刀刃_勇武杀戮
    /// </summary>
    private void HuFengDaoRen(HeroManager owner, DataManager dataManager, RoleData roleData, List<HeroManager> targetList)
    {
    }

    /// <summary>
    /// 温泉沙弥_禅语
    /// </summary>
    private void WenQuanShaMi(HeroManager owner, DataManager dataManager, RoleData roleData, List<HeroManager> targetList)
    {
        // Heals the hero returned by HpLowOne for Type.owner by [2], with the heal effect.
        var tar = owner.TargetSelect.HpLowOne(TargetSelect.Type.owner);
        SkillTool.HpRecover(tar, roleData.SkillDataBiSha[2], owner);
        BuffSystem.AddBuff_EffectHp(tar);
    }

    /// <summary>
    /// 符咒法师_布咒
    /// </summary>
    private void FuFaShi(HeroManager owner, DataManager dataManager, RoleData roleData, List<HeroManager> targetList)
    {
        owner.GetComponent<DataManager>().CheckAfterHitEnemy += SFuFaShi;
    }

    private void SFuFaShi(HeroManager owner, DataManager dataManager, RoleData roleData, List<HeroManager> targetList)
    {
        // Same 0..100 roll as SMingDiShou, here against [2], adding thunder to the caster's
        // current target.
        var ran = UnityEngine.Random.Range(0, 101);
        if (ran < roleData.SkillDataBiSha[2])
        {
            BuffAdd_Tunder(roleData.Target, owner);
        }

    }

    /// <summary>
    /// 雷神使者_破心
    /// </summary>
    private void LeiShen(HeroManager owner, DataManager dataManager, RoleData roleData, List<HeroManager> targetList)
    {
        for (int i = targetList.Count - 1; i >= 0; i--)
        {
            SkillTool.DamagerHpSkillValue(targetList[i], roleData.SkillDataBiSha[2], owner);
        }
    }

    #endregion

    #region 2017年11月武将

    /// <summary>
    /// 吕虔_励儆
    /// </summary>
    private void LvJuRen(HeroManager owner, DataManager dataManager, RoleData roleData, List<HeroManager> targetList)
    {

        for (int i = targetList.Count - 1; i >= 0; i--)
        {
            SkillTool.DamagerHpSkillValue(targetList[i], roleData.SkillDataBiSha[2], owner);
        }
    }
    /// <summary>
    /// 钢铁侠_钢铁之躯
    /// </summary>
    private void GangTieXia(HeroManager owner, DataManager dataManager, RoleData roleData, List<HeroManager> targetList)
    {
        for (var i = targetList.Count - 1; i >= 0; i--)
        {
            SkillTool.DamagerHpSkillValue(targetList[i], roleData.SkillDataBiSha[2], owner);
        }
    }

    /// <summary>
    /// 四旗_蹂躏
    /// </summary>
    private void SiQi(HeroManager owner, DataManager dataManager, RoleData roleData, List<HeroManager> targetList)
    {
        // Damage [2] first, then ice on the whole list with the caster's ice duration.
        for (var i = targetList.Count - 1; i >= 0; i--)
        {
            SkillTool.DamagerHpSkillValue(targetList[i], roleData.SkillDataBiSha[2], owner);
        }
        BuffAdd_Ice(targetList, owner);
    }

    /// <summary>
    /// 技术加蛋_疾雷
    /// </summary>
    private void JiErJiaDan(HeroManager owner, DataManager dataManager, RoleData roleData, List<HeroManager> targetList)
    {
        BuffAdd_Tunder(targetList, owner);
        for (int i = targetList.Count - 1; i >= 0; i--)
        {
            SkillTool.DamagerHpSkillValue(targetList[i], roleData.SkillDataBiSha[2], owner);
        }
    }

    /// <summary>
    /// 意式蛋_捷击
    /// </summary>
    private void YiLiDan(HeroManager owner, DataManager dataManager, RoleData roleData, List<HeroManager> targetList)
    {
        for (int i = targetList.Count - 1; i >= 0; i--)
        {
            SkillTool.DamagerHpSkillValue(targetList[i], roleData.SkillDataBiSha[2], owner);
        }
    }

    /// <summary>
    /// 死亡之翼_死亡预示
    /// </summary>
    private void SiWangZhiYi(HeroManager owner, DataManager dataManager, RoleData roleData, List<HeroManager> targetList)
    {
        for (int i = targetList.Count - 1; i >= 0; i--)
        {
            SkillTool.DamagerHpSkillValue(targetList[i], roleData.SkillDataBiSha[2], owner);
        }
        // Damage first and fire afterwards, the reverse of the ZhouYu order.
        BuffAdd_Fire(targetList, owner);
    }
    #endregion
}
