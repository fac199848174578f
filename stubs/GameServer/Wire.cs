// Stand-in for the game's server: its own model of what it sends, with the same ProtoMember
// numbers as the game's classes (Role, RoleInfo, ConfigBaseItem and its subclasses,
// FirstGetNewCardConfig). The game's classes compute on read (VIP bonuses) and write into the UI
// when read, so the server keeps the stored values in these plain classes.
using System.Collections.Generic;
using ProtoBuf;

namespace GameServer
{
    [ProtoContract]
    public class RoleData
    {
        [ProtoMember(1)] public string _id;
        [ProtoMember(2)] public string OwnerId;
        [ProtoMember(3)] public string Nick;
        [ProtoMember(4)] public List<ConfigItem> Bag = new List<ConfigItem>();
        [ProtoMember(5)] public RoleInfoData RoleInfo;
        [ProtoMember(11)] public Dictionary<int, int> LimitDic = new Dictionary<int, int>();
        [ProtoMember(6)] public List<FragmentData> Fragments = new List<FragmentData>();
        [ProtoMember(15)] public bool Sex;
        [ProtoMember(16)] public List<ZhuLingStoneData> ZhuLingStone = new List<ZhuLingStoneData>();
        [ProtoMember(20)] public long CreateDate;
        [ProtoMember(22)] public List<EquipBag> AllEquipment = new List<EquipBag>();
        [ProtoMember(23)] public List<EquipFragment> AllEquipmentFragment = new List<EquipFragment>();
        [ProtoMember(24)] public int LoginNum;
        [ProtoMember(17)] public int jjcScore;
        [ProtoMember(18)] public int jjcRank;
        // not sent with the role: the names of every card the role has held (the atlas)
        public List<string> Collected = new List<string>();
        // not sent with the role: the role's mail
        public List<ConfigItem> Notices = new List<ConfigItem>();
        // computed each time the role is sent (EventsHandlers)
        [ProtoMember(8)] [System.Text.Json.Serialization.JsonIgnore] public TaskListData CurrTasks;
        [ProtoMember(21)] [System.Text.Json.Serialization.JsonIgnore] public SevenTaskData SevenTask;
        // computed each time the role is sent at login (ModesHandlers): its arena defence line-up
        [ProtoMember(7)] [System.Text.Json.Serialization.JsonIgnore] public FiefWave DefaultZhen;
        // not sent with the role: what it has claimed from events, sign-in, quests, mail, the wheel
        public EventsState Events = new EventsState();
        // not sent with the role: its campaign record
        public FightState Fight = new FightState();
        // not sent with the role: draws, shop stock, VIP gifts and charges (ShopHandlers)
        public ShopState Shop = new ShopState();
        // not sent with the role: arena log, strong enemies, trial realm, territory, dungeons (ModesHandlers)
        public ModesState Modes = new ModesState();
    }

    [ProtoContract]
    public class RoleInfoData
    {
        [ProtoMember(1)] public int Coin;
        [ProtoMember(2)] public int Diamond;
        [ProtoMember(3)] public int Fatigue;
        [ProtoMember(4)] public int MaxFatigue;
        [ProtoMember(5)] public double Exp;
        [ProtoMember(6)] public double LvExp;
        [ProtoMember(7)] public int Level;
        [ProtoMember(8)] public int MaxBag;
        [ProtoMember(9)] public int LastChapter;
        [ProtoMember(10)] public int LastStage;
        [ProtoMember(11)] public int Point;
        [ProtoMember(12)] public string HeadCardId;
        [ProtoMember(13)] public int TutorialStep;
        [ProtoMember(14)] public int Leadership;
        [ProtoMember(15)] public long RecordFatigueTime;
        [ProtoMember(16)] public int SP;
        [ProtoMember(17)] public int VIP;
        [ProtoMember(18)] public int TotalVIPExp;
        [ProtoMember(21)] public int MaxFriend;
        [ProtoMember(20)] public long LastSiginTimeSpam;
        [ProtoMember(48)] public int ConsumeDiamond;
        [ProtoMember(32)] public int HardLastChapter;
        [ProtoMember(33)] public int HardLastStage;
        [ProtoMember(37)] public int MaxPosition;
        [ProtoMember(45)] public int TalentLevel;
        [ProtoMember(22)] public int Lilian;
        [ProtoMember(23)] public int WinCount;
        [ProtoMember(31)] public List<bool> VipGitList = new List<bool>();
        [ProtoMember(40)] public Dictionary<BuyShopItemType, BuyTimesData> BuyTimesRecordsDic = new Dictionary<BuyShopItemType, BuyTimesData>();
        [ProtoMember(43)] public int TotalCharge;
        [ProtoMember(44)] public Dictionary<string, string> SaveNewBiGuide = new Dictionary<string, string>();
        [ProtoMember(34)] public int MaxFloorNum;
        [ProtoMember(38)] public int MaxLiLian;
        [ProtoMember(41)] public int AnimalMaterial;
    }

    /// <summary>BuyTimesRecord: today's uses of a purchase and its daily limit</summary>
    [ProtoContract]
    public class BuyTimesData
    {
        [ProtoMember(1)] public int CurrentTime;
        [ProtoMember(2)] public int MaxTime;
    }

    /// <summary>ConfigBaseItem on the wire: _id, then the subclass under its ProtoInclude tag.</summary>
    [ProtoContract]
    [ProtoInclude(102, typeof(Zhen))]
    [ProtoInclude(109, typeof(NoticeData))]
    [ProtoInclude(121, typeof(HeroCard))]
    [ProtoInclude(133, typeof(Enemy))]
    [ProtoInclude(130, typeof(ZhuLingStoneData))]
    [System.Text.Json.Serialization.JsonDerivedType(typeof(NoticeData), "notice")]
    [System.Text.Json.Serialization.JsonDerivedType(typeof(HeroCard), "hero")]
    [System.Text.Json.Serialization.JsonDerivedType(typeof(ZhuLingStoneData), "zhuling")]
    public class ConfigItem
    {
        [ProtoMember(1)] public string _id;
    }

    /// <summary>HeroSimpleConfig</summary>
    [ProtoContract]
    public class HeroCard : ConfigItem
    {
        [ProtoMember(2)] public string Name;
        [ProtoMember(3)] public int Level;
        [ProtoMember(4)] public double Exp;
        [ProtoMember(5)] public int SkillKillLevel;
        [ProtoMember(6)] public bool Locked;
        [ProtoMember(7)] public int Type;
        [ProtoMember(8)] public int ZhuLingLevel;
        [ProtoMember(9)] public int Quality;
        [ProtoMember(10)] public Dictionary<int, EquipUse> UseEquipment = new Dictionary<int, EquipUse>();
    }

    /// <summary>NoticeConfig</summary>
    [ProtoContract]
    public class NoticeData : ConfigItem
    {
        [ProtoMember(2)] public string Title;
        [ProtoMember(3)] public string Content;
        [ProtoMember(4)] public string Name;
        [ProtoMember(5)] public string GitSt;
        [ProtoMember(6)] public int Type;
        [ProtoMember(7)] public string ShowDay;
        [ProtoMember(8)] public bool IsRead;
    }

    /// <summary>FirstGetNewCardConfig</summary>
    [ProtoContract]
    public class StarterCard
    {
        [ProtoMember(1)] public string CardId;
        [ProtoMember(2)] public string HeroName;
        [ProtoMember(3)] public int MinQuality;
        [ProtoMember(4)] public int MaxQuality;
        [ProtoMember(5)] public string Des;
    }

    /// <summary>RewardConfig: one reply for every reward the handlers send; each fills the parts it gives.</summary>
    [ProtoContract]
    public class RewardData
    {
        [ProtoMember(2)] public RoleInfoData roleInfo;
        [ProtoMember(3)] public List<HeroCard> RewardCards;
        [ProtoMember(4)] public List<FragmentData> RewardFragments;
        [ProtoMember(5)] public TaskListData CurrTasks;
        [ProtoMember(6)] public string Message;
        [ProtoMember(7)] public Dictionary<int, int> LimitDic;
        [ProtoMember(10)] public List<ZhuLingStoneData> ZhuLingStoneList;
        [ProtoMember(11)] public List<ZhuLingStoneData> ZhuLingStoneListAfter;
        [ProtoMember(12)] public string Win5Str;
        [ProtoMember(13)] public SevenTaskData SevenTask;
        [ProtoMember(14)] public List<EquipBag> EquipmentBagList;
        [ProtoMember(16)] public System.DateTime Time;
    }
}
