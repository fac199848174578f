using ProtoBuf;
using System.Collections.Generic;


/// <summary>
/// 强敌配置文件
/// </summary>
[ProtoContract]
public class StrongEnimyCreateConfig : ConfigBaseItem
{
    /// <summary>
    /// Not serialized; a new hero is built on every read. It looks up the base card by Name, so
    /// Name must match a base card.
    /// </summary>
    public HeroConfig Hero
    {
        get
        {
            CardsConfig cardConfig = UIDataManager.Instance.GetHeroBaseConfigByName(Name);
            HeroSimpleConfig stageHero = cardConfig.CardsToSimple();
            // Quality and Level are set on the simple form before conversion so the full config is
            // derived from this enemy's values.
            stageHero.Quality = Quality;
            stageHero.Level = Level;
            HeroConfig hero = stageHero.GetHeroConfigFromSimple();
            // Assigned after conversion, so this enemy's battle setup replaces whatever the
            // conversion produced.
            hero.CardsBattle = CardsBattle;
            return hero;

       
        }
    }

    /// <summary>
    /// 获取卡牌的 ID
    /// </summary>
    public string CardID
    {
        // Also looked up by Name on every read and not serialized, so renaming Name changes the
        // result.
        get
        {
            CardsConfig cardConfig = UIDataManager.Instance.GetHeroBaseConfigByName(Name);
            return cardConfig.CardId;
        }
    }

    /// <summary>
    /// 名称
    /// </summary>
    [ProtoMember(2)]
    public string Name;

    /// <summary>
    /// 星级
    /// </summary>
    [ProtoMember(3)]
    public int Quality;

    /// <summary>
    /// 等级
    /// </summary>
    [ProtoMember(4)]
    public int Level;

    /// <summary>
    /// 金币
    /// </summary>
    [ProtoMember(5)]
    public int Coin;

    /// <summary>
    /// 经验
    /// </summary>
    [ProtoMember(6)]
    public int Exp;

    /// <summary>
    /// 存活时间
    /// </summary>
    [ProtoMember(7)]
    public long DeadTime;

    /// <summary>
    /// 剩余血量
    /// </summary>
    [ProtoMember(8)]
    public double CurrHealth;

    /// <summary>
    /// 技能杀配置
    /// </summary>
    [ProtoMember(9)]
    public SkillKillConfig SkillKill;

    /// <summary>
    /// 发现者姓名
    /// </summary>
    [ProtoMember(10)]
    public string FinderName;

    /// <summary>
    /// 出生时间
    /// </summary>
    [ProtoMember(11)]
    public long BirthTime;

    /// <summary>
    /// 发现者 ID
    /// </summary>
    [ProtoMember(12)]
    public string FinderId;

    /// <summary>
    /// 打死时可掉落的物品
    /// </summary>
    [ProtoMember(13)]
    public List<DropForEnemyConfig> Drop;

    /// <summary>
    /// 是否显示主角战(剧情强敌)
    /// </summary>
    [ProtoMember(14)]
    public bool IsPlot;

    /// <summary>
    /// Battle setup that the Hero property copies onto each hero it builds.
    /// </summary>
    [ProtoMember(15)]
    public CardsBattleConfig CardsBattle;

    //周期
    [ProtoMember(16)]
    public int Cycle;

    //组队信息
    [ProtoMember(17)]
    public System.Collections.Generic.List<TeamerRole> Teamer;
}
/// <summary>
/// 组队的角色
/// </summary>
[ProtoContract]
public class TeamerRole
{

    /// <summary>
    /// 角色id
    /// </summary>
    [ProtoMember(1)]
    public string RoleId;

    /// <summary>
    /// 角色昵称
    /// </summary>
    [ProtoMember(2)]
    public string RoleName;

    /// <summary>
    /// 攻击次数
    /// </summary>
    [ProtoMember(3)]
    public int AttackNum;


    /// <summary>
    /// 攻击造成的伤害
    /// </summary>
    [ProtoMember(4)]
    public int AttackHp;

    /// <summary>
    /// 角色头像
    /// </summary>
    [ProtoMember(5)]
    public string HeadId;

    //计入序列化
    /// <summary>
    /// 角色积分排名
    /// </summary>
    [ProtoMember(6)]
    public int QualityIndex { get; set; }

    /// <summary>
    /// 附加的奖励
    /// </summary>
    [ProtoMember(7)]
    public string rewardst;
}
