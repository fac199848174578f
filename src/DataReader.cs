/*
 * Loads every config table into static fields and offers lookups on them. ReadDataByVersion
 * registers one path-and-handler pair per JSON file through Table, requests all files from
 * ResManager at once, and waits until each has answered. It then parses each file in registration
 * order, stores the results, releases the loaded resources and sets hasRead. Lookups assume that
 * read has finished: before it, the dictionaries created at declaration are empty and the other
 * fields are null. The stage cache is stored separately as protobuf bytes under the persistent
 * data path.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using LitJson;
using UnityEngine;

/// <summary>
/// The config tables, read once from ResControl/Data/*.json (ReadDataByVersion) and looked up by
/// id or name. The stage cache is kept per device (SaveStageInfoDic/ReadStageInfoDic).
/// </summary>
public class DataReader
{
    /// <summary>
    /// Prefixed by Table, so Cards.json is requested as "Data/Cards.json".
    /// </summary>
    public const string DataDir = "Data/";

    /// <summary>
    /// Set only after every table handler has run, and never cleared here.
    /// </summary>
    public static bool hasRead;
    /// <summary>
    /// True only while a read is running; it lets a second caller wait instead of starting another
    /// load.
    /// </summary>
    private static bool reading;
    public static bool refresh;

    public static Dictionary<string, CardsConfig> heroBaseConfigIDDic = new Dictionary<string, CardsConfig>();
    public static Dictionary<string, CardsConfig> heroBaseConfigNameDic = new Dictionary<string, CardsConfig>();
    public static Dictionary<string, CardsAbuteValueConfig> CardsAbuteValueConfigDic = new Dictionary<string, CardsAbuteValueConfig>();
    public static Dictionary<string, FragmentConfig> fragmentConfigNameDic = new Dictionary<string, FragmentConfig>();
    public static Dictionary<string, EquipmentConfig> equipmentNameDic = new Dictionary<string, EquipmentConfig>();
    public static Dictionary<string, EquipmentConfig> equipmentIDDic = new Dictionary<string, EquipmentConfig>();
    public static Dictionary<string, ShopConfig> shopConfigDic = new Dictionary<string, ShopConfig>();
    public static Dictionary<GetNewCardType, GetNewCardPriceConfig> cardPricesConfig = new Dictionary<GetNewCardType, GetNewCardPriceConfig>();
    public static Dictionary<string, VIPConfig> vipConfigDic = new Dictionary<string, VIPConfig>();
    public static Dictionary<string, VIPGiftConfig> vipGiftConfigDic = new Dictionary<string, VIPGiftConfig>();
    public static List<ChargeConfig> chargeConfigList;
    public static TurntableBack tTurntableBacks;
    public static List<NewbiGuideConfig> NewbiGuideConfigs = new List<NewbiGuideConfig>();
    public static List<LevelDataConfig> levelDataConfig;
    public static List<LianXieSkillConfig> lianXieSkillConfigList = new List<LianXieSkillConfig>();
    public static FiefConfig fiefConfig;
    public static List<SkillLevelConfig> skillLevelConfigList;
    public static List<SociatyDrawConfig> SociatyDrawConfigs;
    public static List<SociatyScienceConfig> SociatyScienceConfigs;
    public static List<SociatyDonationConfig> SociatyDonationConfigs;
    public static List<SociatyLevelConfig> SociatyLevelConfigs;
    public static Dictionary<string, TalentConfig> talentConfigDic = new Dictionary<string, TalentConfig>();
    public static Dictionary<LimitIdEum, LimitConfig> RoleLimConfigDic;
    public static List<StarPasssConfig> StarPasssConfigs;
    public static Dictionary<string, string> SkillUpDesDic;
    public static List<DailyLoginRewardsConfig> DaiyLoginRewardList;
    public static Dictionary<string, RoleLevelConfig> roleLevelConfigDic = new Dictionary<string, RoleLevelConfig>();
    public static Dictionary<string, TaskTableConfig> taskTableConfigDic = new Dictionary<string, TaskTableConfig>();
    public static Dictionary<string, ZhuLingStoneConfig> zhuLingConfigNameDic = new Dictionary<string, ZhuLingStoneConfig>();
    public static List<ZhuLingStoneUpgradeConfig> zhuLingUpgradeConfigList;
    public static List<EvolveCardCostConfig> evolveCostList;
    public static List<ZhenConfig> pataStageList;
    public static List<ZhenConfig> activityStageList;
    public static List<FirstGetNewCardConfig> firstGetNewCardList;

    /// <summary>
    /// Returns null for a missing loader, a load error or an absent www; Parse then treats that
    /// text as empty.
    /// </summary>
    private static string ReadText(ResLoader loader)
    {
        if (loader == null || loader.loadError || loader.www == null)
        {
            return null;
        }
        return loader.www.text;
    }

    /// <summary>
    /// Empty text gives null. A JSON error is logged with the type name and also gives null, so one
    /// bad file leaves only its own table unset and does not stop the read.
    /// </summary>
    private static T Parse<T>(string text) where T : class
    {
        if (string.IsNullOrEmpty(text))
        {
            return null;
        }
        try
        {
            return JsonMapper.ToObject<T>(text);
        }
        catch (Exception e)
        {
            Debug.LogError("DataReader: " + typeof(T).Name + " " + e.Message);
            return null;
        }
    }

    /// <summary>
    /// Exists only during a read: it is created when registration starts and dropped once all
    /// handlers have run.
    /// </summary>
    private static List<KeyValuePair<string, Action<string>>> tables;

    private static void Table<T>(string file, Action<T> onLoaded) where T : class
    {
        // Only records the path and a closure; parsing happens later, when the read passes in the
        // text. The handler gets null when the file failed, so each handler must accept null.
        tables.Add(new KeyValuePair<string, Action<string>>(DataDir + file, text => onLoaded(Parse<T>(text))));
    }

    private static Dictionary<string, T> ToDic<T>(List<T> list, Func<T, string> key)
    {
        Dictionary<string, T> dic = new Dictionary<string, T>();
        if (list != null)
        {
            foreach (T item in list)
            {
                // With duplicate keys the later item overwrites the earlier, and a null list
                // yields an empty dictionary; a null key from the selector throws
                // ArgumentNullException.
                dic[key(item)] = item;
            }
        }
        return dic;
    }

    /// <summary>
    /// Reads every table, then sets hasRead and calls onDone. A second call while a read runs
    /// waits for that read.
    /// </summary>
    public static IEnumerator ReadDataByVersion(Action onDone = null)
    {
        // A call after a finished read does not take this branch: reading is false again, so that
        // call reloads and reparses every table.
        if (reading)
        {
            while (!hasRead)
            {
                yield return null;
            }
            if (onDone != null)
            {
                onDone();
            }
            yield break;
        }
        reading = true;
        tables = new List<KeyValuePair<string, Action<string>>>();
        // The same card list is indexed twice, once by id and once by BaseData.Name.
        Table<List<CardsConfig>>("Cards.json", list =>
        {
            heroBaseConfigIDDic = ToDic(list, a => a._id);
            heroBaseConfigNameDic = ToDic(list, a => a.BaseData.Name);
        });
        Table<List<CardsAbuteValueConfig>>("CardsAbuteValue.json", list => CardsAbuteValueConfigDic = ToDic(list, a => a._id));
        Table<List<FragmentConfig>>("Fragment.json", list => fragmentConfigNameDic = ToDic(list, a => a.Name));
        Table<List<EquipmentConfig>>("Equipment.json", list =>
        {
            equipmentNameDic = ToDic(list, a => a.Name);
            equipmentIDDic = ToDic(list, a => a._id);
        });
        Table<List<ShopConfig>>("Shop.json", list => shopConfigDic = ToDic(list, a => a._id));
        Table<List<GetNewCardPriceConfig>>("GetNewCardPrice.json", list =>
        {
            cardPricesConfig = new Dictionary<GetNewCardType, GetNewCardPriceConfig>();
            if (list != null)
            {
                // Keyed by the enum; if two rows share a card type, the last one wins.
                list.ForEach(a => cardPricesConfig[a.NewCardType] = a);
            }
        });
        Table<List<VIPConfig>>("VIP.json", list => vipConfigDic = ToDic(list, a => a._id));
        Table<List<VIPGiftConfig>>("VIPGift.json", list => vipGiftConfigDic = ToDic(list, a => a._id));
        // Some handlers replace a null result with an empty collection. Others, such as LevelData,
        // SkillLevel, the Sociaty tables, EvolveCardCost, both stage lists and FirstGetNewCard,
        // leave the field null, so callers of those must check.
        Table<List<ChargeConfig>>("Charge.json", list => chargeConfigList = list ?? new List<ChargeConfig>());
        Table<TurntableBack>("Turntable.json", data => tTurntableBacks = data ?? new TurntableBack());
        Table<List<NewbiGuideConfig>>("NewbiGuide.json", list => NewbiGuideConfigs = list ?? new List<NewbiGuideConfig>());
        Table<List<LevelDataConfig>>("LevelData.json", list => levelDataConfig = list);
        Table<List<LianXieSkillConfig>>("LianXieSkill.json", list => lianXieSkillConfigList = list ?? new List<LianXieSkillConfig>());
        // Init runs only on a parsed config; a missing or invalid Fief.json leaves fiefConfig
        // null.
        Table<FiefConfig>("Fief.json", data => { if (data != null) { data.Init(); } fiefConfig = data; });
        Table<List<SkillLevelConfig>>("SkillLevel.json", list => skillLevelConfigList = list);
        Table<List<SociatyDrawConfig>>("SociatyDraw.json", list => SociatyDrawConfigs = list);
        Table<List<SociatyScienceConfig>>("SociatyScience.json", list => SociatyScienceConfigs = list);
        Table<List<SociatyDonationConfig>>("SociatyDonation.json", list => SociatyDonationConfigs = list);
        Table<List<SociatyLevelConfig>>("SociatyLevel.json", list => SociatyLevelConfigs = list);
        Table<List<TalentConfig>>("Talent.json", list => talentConfigDic = ToDic(list, a => a._id));
        Table<List<LimitConfig>>("Limit.json", list =>
        {
            RoleLimConfigDic = new Dictionary<LimitIdEum, LimitConfig>();
            if (list != null)
            {
                // Keyed by each row's GetLimitId(); a repeated id keeps the last row.
                list.ForEach(a => RoleLimConfigDic[a.GetLimitId()] = a);
            }
        });
        Table<List<StarPasssConfig>>("StarPass.json", list => StarPasssConfigs = list ?? new List<StarPasssConfig>());
        Table<Dictionary<string, string>>("SkillUpDes.json", data => SkillUpDesDic = data);
        Table<List<DailyLoginRewardsConfig>>("DailyLoginRewards.json", list => DaiyLoginRewardList = list ?? new List<DailyLoginRewardsConfig>());
        Table<List<RoleLevelConfig>>("RoleLevel.json", list => roleLevelConfigDic = ToDic(list, a => a._id));
        Table<List<TaskTableConfig>>("TaskTable.json", list => taskTableConfigDic = ToDic(list, a => a._id));
        Table<List<ZhuLingStoneConfig>>("ZhuLingStone.json", list => zhuLingConfigNameDic = ToDic(list, a => a.Name));
        Table<List<ZhuLingStoneUpgradeConfig>>("ZhuLingStoneUpgrade.json", list => zhuLingUpgradeConfigList = list ?? new List<ZhuLingStoneUpgradeConfig>());
        Table<List<EvolveCardCostConfig>>("EvolveCardCost.json", list => evolveCostList = list);
        Table<List<ZhenConfig>>("PataStage.json", list => pataStageList = list);
        Table<List<ZhenConfig>>("ActivityStage.json", list => activityStageList = list);
        Table<List<FirstGetNewCardConfig>>("FirstGetNewCard.json", list => firstGetNewCardList = list);

        Dictionary<string, ResLoader> loaded = new Dictionary<string, ResLoader>();
        foreach (KeyValuePair<string, Action<string>> table in tables)
        {
            string path = table.Key;
            // path is a new local on each iteration, so every callback files its loader under its
            // own path, in whatever order the answers arrive.
            ResManager.Instance.GetRes(path, delegate(ResLoader data) { loaded[path] = data; });
        }
        // Counts answers, not successes: a failed load still counts, and its handler later
        // receives null text.
        while (loaded.Count < tables.Count)
        {
            yield return null;
        }
        // Handlers run only after every file has answered, in the order they were registered.
        foreach (KeyValuePair<string, Action<string>> table in tables)
        {
            table.Value(ReadText(loaded[table.Key]));
        }
        // The loaded resources are released after their text has been read.
        ResManager.Instance.RemoveRes(loaded.Keys.ToArray());
        tables = null;
        // Set after all handlers and before onDone, so callers waiting in the branch above resume
        // only once every table is stored.
        hasRead = true;
        reading = false;
        if (onDone != null)
        {
            onDone();
        }
    }

    /// <summary>
    /// Returns null for an unknown id; a null id throws from TryGetValue, unlike GetEquipByName and
    /// GetEquipByID, which check for it.
    /// </summary>
    public static ShopConfig GetShopConfig(string id)
    {
        ShopConfig cfg;
        shopConfigDic.TryGetValue(id, out cfg);
        return cfg;
    }

    public static VIPConfig GetVipConfig(int level)
    {
        VIPConfig cfg;
        // Levels are keyed by their decimal string, so level 3 looks up "3"; a missing level gives
        // null.
        vipConfigDic.TryGetValue(level.ToString(), out cfg);
        return cfg;
    }

    public static VIPGiftConfig GetVipGiftConfig(int level)
    {
        VIPGiftConfig cfg;
        vipGiftConfigDic.TryGetValue(level.ToString(), out cfg);
        return cfg;
    }

    public static RoleLevelConfig GetRoleLevelConfig(int level)
    {
        RoleLevelConfig cfg;
        roleLevelConfigDic.TryGetValue(level.ToString(), out cfg);
        return cfg;
    }

    public static TaskTableConfig GetTaskTableConfig(TaskSimpleConfig task)
    {
        TaskTableConfig cfg;
        taskTableConfigDic.TryGetValue(task._id, out cfg);
        return cfg;
    }

    public static EquipmentConfig GetEquipByName(string name)
    {
        EquipmentConfig cfg = null;
        if (!string.IsNullOrEmpty(name))
        {
            equipmentNameDic.TryGetValue(name, out cfg);
        }
        return cfg;
    }

    public static EquipmentConfig GetEquipByID(string id)
    {
        EquipmentConfig cfg = null;
        if (!string.IsNullOrEmpty(id))
        {
            equipmentIDDic.TryGetValue(id, out cfg);
        }
        return cfg;
    }

    public static List<EquipmentConfig> GetAllEquipByType(EquipmentType type)
    {
        // Scans every equipment config on each call and returns a new list, empty when none match.
        return equipmentNameDic.Values.Where(a => a.EquipmentType == type).ToList();
    }

    public static List<LianXieSkillConfig> GetLianXieSkillConfig(string cardName)
    {
        // FindAll returns an empty list when the card has no entries; the field is never null
        // after a read, because its handler substitutes an empty list.
        return lianXieSkillConfigList.FindAll(a => a.CardName == cardName);
    }

    public static int GetSkillLevelUpCoin(int level)
    {
        if (skillLevelConfigList == null || skillLevelConfigList.Count == 0)
        {
            return 0;
        }
        SkillLevelConfig cfg = skillLevelConfigList.Find(a => a.Level == level);
        // Falls back to the last row in file order for an unlisted level: with rows for levels 1
        // to 10, level 15 gets level 10's coin. No rows give 0.
        return cfg != null ? cfg.Coin : skillLevelConfigList[skillLevelConfigList.Count - 1].Coin;
    }

    public static void ReadLevelData(Action<List<LevelDataConfig>> callback)
    {
        // Calls back at once with the current field, which is null before a read or when
        // LevelData.json failed; the other Read*List methods behave the same.
        callback(levelDataConfig);
    }

    public static void ReadEvolvCostList(Action<List<EvolveCardCostConfig>> callback)
    {
        callback(evolveCostList);
    }

    public static void ReadPataStageInfoList(Action<List<ZhenConfig>> callback)
    {
        callback(pataStageList);
    }

    public static void ReadActivityStageInfoList(Action<List<ZhenConfig>> callback)
    {
        callback(activityStageList);
    }

    private static string StageInfoPath
    {
        // A file under the persistent data path, so it survives restarts on the device.
        get { return Config.GetDataPath("StageInfo.txt"); }
    }

    public static void SaveStageInfoDic(Dictionary<string, ZhenConfig> dic)
    {
        // Stored as protobuf bytes of the whole dictionary, replacing the earlier cache.
        ResManager.Instance.SaveToLocal(ConvertHelper1.SerializeToBytes(dic), StageInfoPath);
    }

    public static void ReadStageInfoDic(Action<Dictionary<string, ZhenConfig>> callback)
    {
        byte[] data;
        Dictionary<string, ZhenConfig> dic = null;
        if (ResManager.Instance.ReadFromLocal(out data, StageInfoPath))
        {
            dic = ConvertHelper1.DeserializeFromBytes<Dictionary<string, ZhenConfig>>(data);
        }
        // A missing file or bytes that fail to deserialize give an empty dictionary, so the
        // callback never receives null.
        callback(dic ?? new Dictionary<string, ZhenConfig>());
    }
}
