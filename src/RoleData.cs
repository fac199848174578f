/*
 * Holds one hero's combat state as public fields that other components read and write, plus a few
 * properties that enforce rules on write. The Hp setter caps current HP at Hp_Max, recomputes Bdie
 * and refreshes the blood bar. The HpMax setter shifts current HP by the same amount as the
 * maximum, and HurtDamage, HurtSkillDamage and Shield store negative input as zero. Assigning
 * SkillBiSha parses its SkillEffect strings into SkillId. The CanHurt reset and the JueXing
 * counter run on Unity's Invoke and coroutine timers.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Xml.Serialization;

public class RoleData : MonoBehaviour
{
    #region 属性
    //需要的        
    public bool CanDie = true;
    public bool CanSkillHurt = true;
    public bool CanBeProOver = true;

    public const float DodgeLimit = 0.5f;
    public const float CriticalLimit = 0.5f;

    public BloodBarOp BloodBarOp;
    /// <summary>
    /// Backing value for Hp; writing it directly skips the cap, the Bdie update and the blood-bar
    /// refresh.
    /// </summary>
    public int Hp_Current;
    public int HPLow;
    public TeamManager Team;
    public string EnemyTag;

    public bool IsDropItem;
    public bool IsDropChip;

    public bool CanHurtAnimation = false;

    public bool UsingSkill;

    private double _hurtDamage;
    public bool Bdie;

    private int _hurtSkillDamage;

    /// <summary>
    /// Read by HeroJueXingValue together with AllDamage.
    /// </summary>
    public double HurtDamageAll;

    public double MakeDamage;
    public double PassDamage;
    public int MakeSkillDamage;
    public double AllMyDamage;
    //伤害反射
    public int ReflcationDamage;
    public double FightValue;
    public bool _canhurt = true;
    public bool HasJueXing;
    public int JueXingCount;
    public bool IsCritical;
    public bool IsProfessOver = false;
    public bool TalentSkill = false;
    //是否全卡达到觉醒
    public bool AllProOver;


    public bool BeSelect = false;

    //伤害我的对象
    public HeroManager DamageSource;

    /// <summary>
    /// Both lists are created with the component, so they are empty rather than null until
    /// reassigned.
    /// </summary>
    public List<HeroManager> Targets = new List<HeroManager>();
    public List<HeroManager> SkillTargets = new List<HeroManager>();

    public float ProfessionOverValue;
    public float StoreFValue;
    public bool StoreBValue;
    public bool SkillReady = false;

    //伤害的目标
    public HeroManager Target;
    public HeroManager KillTarget;
    public HeroManager LasetPartnerDie;
    public HeroManager LasetEnemyDie;

    public UISeat UiSeat;

    public SeatManager SeatManager;

    public UISprite UiHpBloodBar;

    public bool StoreHasSkillBuff;

    public HeroManager SkillTarget;

    public string Sound;

    //英雄掉落碎片数量
    public int DropNum;

    public System.Action<HeroManager> DropAction;
    #endregion

    #region  技能需要的属性



    #region 觉醒技能相关属性


    /// <summary>
    /// RelationManager's lifesteal case adds a flat amount to _aXiXue.
    /// </summary>
    public float _aXiXue, _aSkillXiXue;


    //减伤
    public float _aRecoveHp = 1;

    public double _aSubPhyDamage;
    public int SubPhyDamageValue;

    public double _aSubSkillDamage;
    public int SubSkillDamageValue;

    //治疗相关
    public float _aRateRecoverHp;

    //技能伤害对目标生命上限比例
    public float _aHpMaxDamageTarget;

    //技能伤害对Owern生命上限比例
    public float _aHpMaxDamageOwern;

    public double _aSkillDamageValue = 1;



    #endregion

    #region 被技能附带的属性

    public int OddsPoison; //中毒率

    public int OddsFire; //灼烧率

    public int OddsThunder; //震慑率

    public int OddsIce;
    #region 持续时间

    public int PoisonAddTime;
    /// <summary>
    /// RelationManager adds flat bonuses to FireAddTime and, below, IceAddTime.
    /// </summary>
    public int FireAddTime;
    public int ThunderAddTime;
    public int IceAddTime;
    #endregion


    #endregion


    #region 已经有的状态


    #region 中毒

    public bool HasDebuff, HasDebuffPoinson, HasDebuffFire, HasDebuffThnder, 
        HasDebuffIce;

    public bool CanPoisoned = true;

    public Buff DebuffIce;
    public Buff DebuffFire;
    public Buff DebuffThunder;
    public Buff DebuffPoint;

    //冰冻属性
    public float StoreValueIce;
    //灼烧属性
    public float StoreValueFire;
    //中毒属性
    public float StoreValuePoison;
    //震慑属性
    public float StoreValueThunder;

    public bool CanFired = true;

    public bool CanThundered = true;

    public bool CanFrozen = true;
    #endregion
    #endregion


    #region 免疫属性
    //冰冻免疫属性
    public int OddsImmuneIce;
    //中毒免疫属性
    public int OddsImmunePoison;
    //震慑免疫属性
    public int OddsImmuneThunder;
    //灼烧免疫属性
    public int OddsImmuneFire;

    #endregion

    #endregion

    #region 属性新变量

    [Group("Get From GameInfo")]
    public int UiLittleIconAtlasNum;

    [Group("Get From GameInfo")]
    public string UiLittleIconName;

    [Group("Get From GameInfo")]
    public int UiEffectAtlasNum;
    [Group("Get From GameInfo")]
    public string EffectIconName;
    [Group("Get From GameInfo")]
    public string EffectWordName;
    #endregion

    #region 属性
    public string SystemId;
    public string HeroId; //英雄Id
    public string Name; //英雄名称
    public int Quality; //英雄品质


    public int Sex; //英雄性别
    public int Level; //英雄等级
    public int Character; //性格
    public int Exp; //经验值

    public int MaxLv; //英雄最大等级

    public int Type;

    public int Mode;




    private double _atk;

    public double BaseATK;
    public double AttackRate_Base;
    public double AttackRate_Use;

    public float AnimationSpeed_Base;
    public float AnimationSpeed_Use;

    public double AttackCount_Base;
    public double AttackCount_Use;




    public int Critical;
    public int CriticalSkill;



    public double CriticalAdd;

    public int Dodge;

    public double DF;



    /// <summary>
    /// Backing value for HpMax; setting it directly does not move Hp_Current.
    /// </summary>
    public int Hp_Max;



    public int BaseHp;



    public int OddsEscape;

    public int Wave; //波次
    public int Seat; //座位
    public int Row; //排

    public int Country; //国家

    public int Leadership; //领导力
    #endregion

    #region 技能

    //普通技能

    public string SkillName;
    public string SkillDescribe;
    public int SkillType;
    public int SkillTargetType;

    public int IsBeiDongSkill;



    public int SkillCD_Use;

    //这个是基础CD，不会变
    public int SkillCD_Base;
    public int SkillCd_Current;

    //对应英雄的连携数据 和 觉醒技能数据
    public List<int> LianXieData;
    public List<string> LianXieTarget;
    public List<string> LianXieBuff;
    public List<string> LianXieBuffValue;
    public int LianXieCount;
    /// <summary>
    /// Appended to by the SkillBiSha setter and never cleared there, so assigning SkillBiSha twice
    /// stacks both parses.
    /// </summary>
    public List<List<int>> SkillId = new List<List<int>>();

    public int TargetNum = 5;
    //技能1（普通技能）
    public SkillConfig SkillLeader;

    //技能2（被动技能）
    public SkillConfig SkillFuJiang;
    //技能（必杀技）
    private SkillKillConfig _skillBiSha;



    //技能伤害加成
    public double RecoverRate;
    public double JustXiXue;
    public double XiXueRate;



    //命中
    public int Hit;

    //闪避系数
    public double DodgeCorrect;



    //抗暴击
    public int AntiCritical;

    //破击
    public int BreakGuard;

    //暴击率系数
    public double CriticalCorrect;

    //技能威力系数
    public double SkillPower;

    //技能强化系数
    public double SkillFactor;

    //技能攻击力加成
    public double AtkRate;


    public int MySkillType;

    public DataManager.HitType MyHitype = DataManager.HitType.All;


    public List<int> SkillDataLeader = new List<int>();
    /// <summary>
    /// RelationManager adds flat bonuses to entries 0 and 1 of this list.
    /// </summary>
    public List<int> SkillDataBiSha = new List<int>();
    public List<int> SkillDataSpecial = new List<int>();
    #endregion

    #region 技能测试

    public int LeaderNum;
    public int LeaderTargetNum;

    public int SpecialNum;
    public int SpecialTargetNum;



    #region 护盾

    private int _shield;

    /// <summary>
    /// Stores negative input as zero. When the value reaches zero while a shield buff is tracked,
    /// the buff is either ended or forgotten.
    /// </summary>
    public int Shield
    {
        get { return _shield; }
        set
        {
            _shield = (value < 0) ? 0 : value;
            if (_shield <= 0 && _shieldObj != null && _shieldHero != null)
            {
                // If the buff object is already inactive, only the references are dropped;
                // otherwise EndBuff_Shield is called with the stored hero.
                if (!_shieldObj.activeSelf)
                {
                    _shieldObj = null;
                    _shieldHero = null;
                }
                else
                {
                    _shieldObj.GetComponent<Buff>().EndBuff_Shield(_shieldHero);
                }
            }
        }
    }

    private GameObject _shieldObj;
    private HeroManager _shieldHero;

    /// <summary>
    /// Records the hero and the buff object returned by BuffSystem.AddBuff_Shield so the Shield
    /// setter can end that buff later; the Shield amount itself is not changed here.
    /// </summary>
    public void CreateShield(HeroManager heroManager, int durtime)
    {
        _shieldHero = heroManager;
        _shieldObj = BuffSystem.AddBuff_Shield(heroManager, durtime);
    }

    #endregion
    #endregion

    #region 经用到的属性
    /// <summary>
    /// 要杀的伤害值             /// </summary>
    public double HurtDamage
    {
        get { return _hurtDamage; }
        // Negative damage is stored as 0, e.g. -12.5 becomes 0.
        set
        {
            _hurtDamage = (value < 0) ? 0 : value;
        }
    }

    public int HurtSkillDamage
    {
        get { return _hurtSkillDamage; }
        // Same zero floor as HurtDamage, for integer skill damage.
        set
        {
            _hurtSkillDamage = (value < 0) ? 0 : value;
        }
    }

    /// <summary>
    /// 伤害值             /// </summary>
    public double AllDamage
    {
        get { return AllMyDamage; }
        // Writes AllMyDamage and refreshes the anger bar; writing AllMyDamage directly skips that
        // refresh.
        set
        {
            AllMyDamage = value;
            if (BloodBarOp != null)
            {
                BloodBarOp.SetAngerBar();
            }
        }
    }


    /// <summary>
    /// 可受伤         /// </summary>
    public bool CanHurt
    {
        get { return _canhurt; }
        // Setting false on a living hero schedules CanHurtTrue one second later; setting true does
        // not cancel a reset already scheduled.
        set
        {
            _canhurt = value;
            if (!value && !Bdie)
            {
                // Invoke looks the method up by name, so renaming CanHurtTrue breaks the automatic
                // reset.
                Invoke("CanHurtTrue", 1);
            }
        }
    }

    private void CanHurtTrue()
    {
        // Writes the field rather than the property, so the reset does not schedule another
        // Invoke.
        _canhurt = true;
    }

    /// <summary>
    /// 攻击力           /// </summary>
    public double ATK
    {
        get { return _atk; }
        set { _atk = value; }
    }

    /// <summary>
    /// 暴击率衡量
    /// </summary>
    /// 
    /// <param name="target"></param>
    /// <returns></returns>
    public int CriticalInFight(HeroManager target)
    {
        //目标暴不到
        if (target != null)
        {
            //暴击极小值
            if (Critical - target.RoleData.AntiCritical <= 0)
            {
                // With no positive margin the result is just the correction, truncated to int:
                // CriticalCorrect 7.9 gives 7.
                return 0 + (int)CriticalCorrect;
            }

            var temp = Critical - target.RoleData.AntiCritical;

            // Half the margin's share of Critical plus the correction as a fraction, rounded to
            // three places. Example: Critical 40, AntiCritical 20 and CriticalCorrect 10 give 0.5
            // * 20 / 40 + 0.1 = 0.35, returned as 35.
            float value =(float)System.Math.Round(((0.5f * temp) / Critical) + (float) CriticalCorrect/100f,3);

                return Mathf.RoundToInt(value * 100);
            }
        // Without a target the raw Critical value is returned unchanged.
        return Critical;
    }

    /// <summary>
    /// 闪避衡量
    /// </summary>
    /// <param name="damage"></param>
    /// <returns></returns>
    public int DodgeInFight(HeroManager damage)
    {
        if (damage != null)
        {
            if (Dodge - damage.RoleData.Hit <= 0)
            {
                // With no positive margin over the attacker's Hit, only the truncated DodgeCorrect
                // is returned.
                return 0 + (int)DodgeCorrect;
            }




            var temp = @Dodge - damage.RoleData.Hit;
            // Example: Dodge 30, Hit 10 and DodgeCorrect 0 give 0.5 * 20 / 30 = 0.3333, rounded to
            // 0.333 and returned as 33.
            float value =(float)System.Math.Round(((0.5f * temp) / Dodge) + (float)DodgeCorrect/100f, 3);

            return Mathf.RoundToInt(value * 100);
        }
        // Without an attacker the raw Dodge value is returned.
        return Dodge;
    }

    /// <summary>
    /// 必杀技能               /// </summary>
    public SkillKillConfig SkillBiSha
    {
        get { return _skillBiSha; }
        set
        {
            if (tag == "Enemy")
            {
                print("go");
            }
            _skillBiSha = value;
            // Assigning null throws here, because SkillEffect is read from the new value.
            var countList = _skillBiSha.SkillEffect;
            foreach (var ds in countList)
            {
                // Empty entries add no list, so positions in SkillId can differ from positions in
                // SkillEffect.
                if (String.IsNullOrEmpty(ds))
                {
                    continue;
                }


                var tempList = new List<int>();
                //切分一次到多个
                var strlist = ds.Split(',', '，');


                //一次多个
                foreach (var str in strlist)
                {
                    // Pieces that fail to convert are silently dropped: "3,5，7" yields [3, 5, 7],
                    // while "4,x" and "4,,5" yield [4] and [4, 5].
                    try
                    {
                        var tempint = Convert.ToInt32(str);
                        tempList.Add(tempint);

                    }
                    catch (Exception)
                    {

                    }
                }

                // Appends one list per non-empty SkillEffect entry.
                this.SkillId.Add(tempList);
            }
        }
    }


    /// <summary>
    /// 回复数值
    /// </summary>
    public int Recover { get { return Mathf.RoundToInt(Hp_Max * (float)RecoverRate / 100f); } }

    /// <summary>
    /// 吸血数值
    /// </summary>
    public int XiXue { get { return Mathf.RoundToInt((float)MakeDamage * (float)XiXueRate / 100f); } }



    /// <summary>
    /// Moves current HP by the same difference as the maximum, so the amount of missing HP stays
    /// the same.
    /// </summary>
    public int HpMax
    {
        get { return Hp_Max; }
        set
        {
            // Example: Hp_Max 1000 and Hp_Current 600 set to 1200 become 1200 and 800. Hp_Current
            // is written directly, so a reduction can push it to zero or below without updating
            // Bdie.
            var number = value - Hp_Max;
            Hp_Max += number;
            Hp_Current += number;
        }
    }

    /// <summary>
    /// 当前生命数值
    /// </summary>
    public int Hp
    {
        get { return Hp_Current; }
        set
        {
            Hp_Current = value;
            // Bdie is computed before the cap, and only the upper bound is enforced: with Hp_Max
            // 1000, setting 1200 stores 1000, while setting -50 stores -50 with Bdie true.
            Bdie = Hp_Current <= 0;
            if (Hp_Current >= Hp_Max)
            {
                Hp_Current = Hp_Max;
            }
            if (this.BloodBarOp != null)
            {
                this.BloodBarOp.BarChange();
            }
        }
    }


    /// <summary>
    /// Stops any running counter first so at most one runs, and starts a new one only when the
    /// object is active in the hierarchy.
    /// </summary>
    public void OpenJueXingCount()
    {
        StopJueXingCount();
        if (gameObject.activeInHierarchy)
        {
            StartCoroutine("JueXingCountFun");
        }
    }

    public void StopJueXingCount()
    {

        // StopCoroutine by name only stops coroutines started by name, which OpenJueXingCount
        // does.
        StopCoroutine("JueXingCountFun");
    }

    /// <summary>
    /// Adds 1 every half second, i.e. 2 per second, until stopped or until the object is disabled.
    /// </summary>
    IEnumerator JueXingCountFun()
    {
        while (true)
        {
            JueXingCount++;
            if (UiSeat != null)
            {
                UiSeat.SetAngryValue();
            }
            yield return new WaitForSeconds(0.5f);
        }
    }

    public float HeroJueXingValue()
    {
        // Damage taken plus damage dealt, over 80% of Hp_Max, plus 0.005 per count. Example: 400 +
        // 400 over 800 is 1, and a count of 20 adds 0.1, giving 1.1.
        return (float)System.Math.Round((((HurtDamageAll + AllDamage) / (Hp_Max * 0.8)) + JueXingCount * 0.005f), 3);
    }
    #endregion
}
