/*
 * Holds a player's persisted state as protobuf-net contracts: Role aggregates heroes, fragments,
 * tasks, limits and equipment, and RoleInfo holds currencies, levels and counters. The Coin,
 * Diamond and Exp setters push each new value into UIDataManager.Instance, and Coin and Diamond
 * play a sound on gains, so deserializing a role also refreshes those UI values. MaxFatigue,
 * Leadership and MaxFriend add a VIP bonus looked up through DataReader to a stored base. The
 * remaining/maximum purchase properties all read BuyTimesRecordsDic, which must already hold the
 * matching BuyShopItemType entry.
 */
using System;
using System.Collections.Generic;

using ProtoBuf;

[ProtoContract]
public class Role
{
    [ProtoMember(1)]
    public string _id;
    [ProtoMember(2)]
    public string OwnerId;
    /// <summary>
    /// 角色昵称
    /// </summary>
    private string _nick;
    /// <summary>
    /// Because protobuf-net reads this getter when serializing, a blank nick is written out as the
    /// placeholder text rather than as blank.
    /// </summary>
    [ProtoMember(3)]
    public string Nick
    {
        get
        {
            // The trimmed check makes a whitespace-only nick count as blank, e.g. "  " yields the
            // placeholder.
            if (string.IsNullOrEmpty(_nick) || string.IsNullOrEmpty(_nick.Trim()))
            {
                return "未命名";
            }
            return _nick;
        }
        set
        {
            _nick = value;
        }
    }
    [ProtoMember(4)]
    public List<HeroSimpleConfig> Bag;//拥有的英雄
    [ProtoMember(5)]
    public RoleInfo RoleInfo;//角色属性

    [ProtoMember(6)]
    public List<FragmentSimpleConfig> Fragments;//玩家拥有的碎片


    [ProtoMember(7)]
    public FiefWaveConfig DefaultZhen;
    [ProtoMember(8)]
    public RoleTaskConfig CurrTasks;//当前玩家的任务

    [ProtoMember(10)]
    public List<int> NoticeTypeList;
    /// <summary>
    /// 角色一定时间段内的次数 key为限制id value为次数
    /// </summary>
    [ProtoMember(11)]
    public Dictionary<LimitIdEum, int> LimitDic = new Dictionary<LimitIdEum, int>();
    /// <summary>
    /// 最后获取竞技场时间
    /// </summary>
    [ProtoMember(12)]
    public long LastGetJjcRewardTime;
    [ProtoMember(13)]
    public Dictionary<string, int> AllRewardList;
    /// <summary>
    /// 性别 True男，False女
    /// </summary>
    [ProtoMember(15)]
    public bool Sex { get; set; }
    [ProtoMember(16)]
    public List<ZhuLingStoneConfig> ZhuLingStone;
    /// <summary>
    /// 竞技场积分
    /// </summary>
    [ProtoMember(17)]
    public int jjcScore { get; set; }
    /// <summary>
    /// 竞技场排名
    /// </summary>
    [ProtoMember(18)]
    public int jjcRank { get; set; }
    /// <summary>
    /// 创建角色日期
    /// </summary>
    [ProtoMember(20)]
    public long CreateDate { get; set; }
    [ProtoMember(21)]
    public RoleSevenTask SevenTask;
    /// <summary>
    /// 拥有的装备(废弃)             20140825
    /// </summary>
    [ProtoMember(22)]
    public List<EquipmentBag> AllEquipment;
    /// <summary>
    /// 拥有的装备碎片
    /// </summary>
    [ProtoMember(23)]
    public List<EquipmentFragment> AllEquipmentFragment;

    /// <summary>
    /// 登陆次数
    /// </summary>
    [ProtoMember(24)]
    public int LoginNum;

    /// <summary>
    /// Without a ProtoMember tag this field is not serialized and is left at its default after
    /// deserialization.
    /// </summary>
    public int relation;

    /// <summary>
    /// 背包的装备（英雄身上的）20140825重写（废弃）
    /// </summary>
    public void BackEquipment(HeroConfig Hero)
    {
        // Heroes with no equipment map are skipped instead of failing on a null dictionary.
        if (Hero.UseEquipment != null)
        {
            foreach (EquipmentBag equip in Hero.UseEquipment.Values)
            {
                // Clearing UserID detaches each equipped item from its owner; the item stays in
                // the map.
                equip.UserID = string.Empty;
            }
        }
    }
}
[ProtoContract]
public class EquipmentBag
{
    [ProtoMember(1)]
    public string Id;
    [ProtoMember(2)]
    public string Name;
    [ProtoMember(3)]
    public bool IsUse;
    /// <summary>
    /// Not serialized, so after deserialization it is reset to empty by this initializer.
    /// </summary>
    public string UserID = string.Empty;

    public AddEffectConfig GetAddEffect()
    {
        AddEffectConfig baseConfig = new AddEffectConfig();
        Type classType = baseConfig.GetType();
        // Name must be a key of DataReader.equipmentNameDic; the effect returned is the one
        // computed by the matching EquipmentConfig.
        EquipmentConfig equip = DataReader.equipmentNameDic[Name];
        return equip.GetAddEffect();
    }

    public EquipmentConfig GetEquipmentConfig()
    {
        // Same Name-keyed lookup as GetAddEffect, returning the config itself.
        EquipmentConfig equip = DataReader.equipmentNameDic[Name];
        return equip;
    }
}
[ProtoContract]
public class RoleInfo
{
    /// <summary>
    /// 游戏币
    /// </summary>
    private int _coin;
    [ProtoMember(1)]
    public int Coin
    {
        get { return _coin; }
        set
        {
            // The sound plays only when the UI already shows a non-zero value and the new value is
            // higher, e.g. 100 to 150 plays it, while 0 to 150 (an initial load) and 150 to 100 do
            // not.
            if (UIDataManager.Instance.Coin != 0 && UIDataManager.Instance.Coin < value)
            {
                AudioTool.PlaySound("GetItemSound.mp3");
            }
            _coin = value;
            // The UI copy is updated after the comparison above so that the old value is still
            // available for it.
            UIDataManager.Instance.Coin = value;
        }
    }

    /// <summary>
    /// 钻石
    /// </summary>
    private int _diamond;
    [ProtoMember(2)]
    public int Diamond
    {
        get { return _diamond; }
        set
        {
            if (UIDataManager.Instance.Diamond != 0 && UIDataManager.Instance.Diamond < value)
            {
                AudioTool.PlaySound("GetItemSound.mp3");
            }
            _diamond = value;
            UIDataManager.Instance.Diamond = _diamond;
        }
    }
    /// <summary>
    /// 体力
    /// </summary>
    [ProtoMember(3)]
    public int Fatigue { get; set; }

    //增加了VIP提升体力的策划案                   20140919
    [ProtoMember(4)]
    private int _MaxFatigue;

    public int MaxFatigue
    {
        get
        {
            // A missing VIP config adds 0; e.g. base 100 with an InproveMaxFatigue of 20 returns
            // 120.
            int ViptilExternal = DataReader.GetVipConfig(VIP) == null ? 0 : DataReader.GetVipConfig(VIP).InproveMaxFatigue;
            return _MaxFatigue + ViptilExternal;
        }
        // The setter stores the raw base, so assigning MaxFatigue from its own getter would fold
        // the VIP bonus into the base and count it twice.
        set { _MaxFatigue = value; }
    }

    private double _exp;
    /// <summary>
    /// 英雄经验s
    /// </summary>
    [ProtoMember(5)]
    public double Exp
    {
        get
        {
            return _exp;
        }
        set
        {
            _exp = value;
            // Exp is mirrored to the UI on every set, including during deserialization.
            UIDataManager.Instance.Exp = _exp;
        }
    }

    /// <summary>
    /// 升级英雄经验s
    /// </summary>
    [ProtoMember(6)]
    public double LvExp { get; set; }

    /// <summary>
    /// 等级
    /// </summary>
    [ProtoMember(7)]
    public int Level { get; set; }
    /// <summary>
    /// 最大背包数
    /// </summary>
    [ProtoMember(8)]
    public int MaxBag { get; set; }
    /// <summary>
    /// 最后一次玩过的章节
    /// </summary>
    [ProtoMember(9)]
    public int LastChapter { get; set; }
    /// <summary>
    /// 最后一次玩过的关卡
    /// </summary>
    [ProtoMember(10)]
    public int LastStage { get; set; }
    /// <summary>
    /// 已用点数
    /// </summary>
    [ProtoMember(11)]
    public int Point { get; set; }
    /// <summary>
    /// 玩家的头像
    /// </summary>
    [ProtoMember(12)]
    public string HeadCardId { get; set; }
    /// <summary>
    /// 引导方式
    /// </summary>
    [ProtoMember(13)]
    public int TutorialStep { get; set; }

    [ProtoMember(14)]
    private int _Leadership;
    public int Leadership
    {
        get
        {
            // Same base-plus-VIP rule as MaxFatigue, using AddLeadership; only the base is stored
            // under tag 14.
            if (DataReader.GetVipConfig(VIP) != null)
            {
                return _Leadership + DataReader.GetVipConfig(VIP).AddLeadership;

            }
            return _Leadership;

        }
        set
        {
            _Leadership = value;
        }
    }
    /// <summary>
    /// 记录体力刷新时间
    /// </summary>
    [ProtoMember(15)]
    public long RecordFatigueTime { get; set; }

    /// <summary>
    /// MemberwiseClone makes a shallow copy, so the clone shares its dictionaries and lists with
    /// the original.
    /// </summary>
    public object Clone()
    {
        return this.MemberwiseClone();
    }
    /// <summary>
    /// 当前国家之力值
    /// </summary>
    [ProtoMember(16)]
    public int SP { get; set; }
    /// <summary>
    /// VIP等级
    /// </summary>
    [ProtoMember(17)]
    public int VIP { get; set; }

    /// <summary>
    /// 累积的VIP经验 新增【充值】
    /// </summary>
    [ProtoMember(18)]
    public int TotalVIPExp { get; set; }

    /// <summary>
    /// 上次签到时间的毫秒数
    /// </summary>
    [ProtoMember(20)]
    public long LastSiginTimeSpam { get; set; }
    /// <summary>
    /// 最大好友数
    /// </summary>
    [ProtoMember(21)]
    private int _MaxFriend;
    /// <summary>
    /// Stored base from tag 21 plus the VIP level's MaxFriends, or plus 0 when there is no VIP
    /// config.
    /// </summary>
    public int MaxFriend
    {
        get
        {
            int VipMaxFriends = DataReader.GetVipConfig(VIP) == null ? 0 : DataReader.GetVipConfig(VIP).MaxFriends;
            return _MaxFriend + VipMaxFriends;
        }
        set { _MaxFriend = value; }
    }

    /// <summary>
    /// Remaining count is MaxTime minus CurrentTime, e.g. 5 allowed with 2 used gives 3; the
    /// dictionary must be non-null and contain JJCNum.
    /// </summary>
    public int LeftJJCNum
    {
        get
        {
            return this.BuyTimesRecordsDic[BuyShopItemType.JJCNum].MaxTime - this.BuyTimesRecordsDic[BuyShopItemType.JJCNum].CurrentTime;
        }

    }

    public int MaxBuyFatigueNum
    {
        get
        {
            return this.BuyTimesRecordsDic[BuyShopItemType.BuyFatigue].MaxTime;
        }
    }
    public int LeftBuyFatigueNum
    {
        get
        {
            return this.BuyTimesRecordsDic[BuyShopItemType.BuyFatigue].MaxTime - this.BuyTimesRecordsDic[BuyShopItemType.BuyFatigue].CurrentTime;
        }
    }
    public int MaxBuyMoneyNum
    {
        get
        {
            return this.BuyTimesRecordsDic[BuyShopItemType.BuyCoin].MaxTime;
        }
    }
    public int LeftBuyMoneyNum
    {
        get
        {
            return this.BuyTimesRecordsDic[BuyShopItemType.BuyCoin].MaxTime - this.BuyTimesRecordsDic[BuyShopItemType.BuyCoin].CurrentTime;
        }
    }
    /// <summary>
    /// Despite the name, this returns remaining ShaoDanNum purchases computed the same way as
    /// LeftJJCNum.
    /// </summary>
    public int LeftDateTime
    {
        get
        {
            return this.BuyTimesRecordsDic[BuyShopItemType.ShaoDanNum].MaxTime - this.BuyTimesRecordsDic[BuyShopItemType.ShaoDanNum].CurrentTime;

        }
    }

    public int MaxLeftDateTime
    {
        get
        {
            return this.BuyTimesRecordsDic[BuyShopItemType.ShaoDanNum].MaxTime;

        }
    }
    /// <summary>
    /// 歷練
    /// </summary>
    [ProtoMember(22)]
    public int Lilian { get; set; }

    /// <summary>
    /// 武将挑战还未战胜胜利的次数
    /// </summary>
    [ProtoMember(23)]
    public int WinCount { get; set; }

    [ProtoMember(29)]
    public int ServerNum { get; set; }
    /// <summary>
    /// VIP每日礼包是否领取
    /// </summary>
    [ProtoMember(31)]
    public List<bool> VipGitList;

    /// <summary>
    /// 困难难最后关卡
    /// </summary>
    [ProtoMember(32)]
    public int HardLastChapter { get; set; }
    /// <summary>
    /// 困难最后关卡
    /// </summary>
    [ProtoMember(33)]
    public int HardLastStage { get; set; }
    /// <summary>
    /// 最大能打的副本
    /// </summary>
    [ProtoMember(34)]
    public int MaxFloorNum { get; set; }
    /// <summary>
    /// 占位系统
    /// </summary>
    [ProtoMember(36)]
    public Dictionary<ZhenType, long> FightZhenTiks = new Dictionary<ZhenType, long>();
    /// <summary>
    /// 占位系统占领的最大位置
    /// </summary>
    [ProtoMember(37)]
    public int MaxPosition { get; set; }

    /// <summary>
    /// 最大可战胜的历练数
    /// </summary>
    [ProtoMember(38)]
    public int MaxLiLian { get; set; }

    /// <summary>
    /// 购买次数实体
    /// </summary>
    [ProtoMember(40)]
    public Dictionary<BuyShopItemType, BuyTimesRecord> BuyTimesRecordsDic;

    /// <summary>
    /// 用于升级英雄的材料
    /// </summary>
    [ProtoMember(41)]
    public int AnimalMaterial;

    //用于军团捐献的Id列表
    [ProtoMember(42)]
    public List<string> SociatyDonationIdList = new List<string>() { };

    /// <summary>
    /// 角色的总充值金额
    /// </summary>
    [ProtoMember(43)]
    public int TotalCharge { get; set; }
    /// <summary>
    /// 记录玩家是否已经跳过新手引导各个点
    /// </summary>
    [ProtoMember(44)]
    public Dictionary<string, string> SaveNewBiGuide { get; set; }

    /// <summary>
    /// 天赋等级
    /// </summary>
    [ProtoMember(45)]
    public int TalentLevel { get; set; }

    [ProtoMember(47)]
    public string  SociatyName { get; set; }
    
    /// <summary>
    /// 记录玩家累计消费 
    /// </summary>
    [ProtoMember(48)]
    public int ConsumeDiamond {get;set;}

    /// <summary>
    /// Each member tag must stay unique within RoleInfo; reusing one would make stored data decode
    /// into the wrong member.
    /// </summary>
    [ProtoMember(49)]
    public int ConsumeDiamondCount { get; set; }
}
/// <summary>
/// 购买次数的实体
/// 新增的
/// </summary>
/// 
[ProtoContract]
public class BuyTimesRecord
{
    /// <summary>
    /// 当前次数
    /// </summary>
    [ProtoMember(1)]
    public int CurrentTime;

    /// <summary>
    /// 最大次数
    /// </summary>
    [ProtoMember(2)]
    public int MaxTime;
}
