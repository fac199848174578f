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
    public const string DataDir = "Data/";

    public static bool hasRead;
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

    private static string ReadText(ResLoader loader)
    {
        if (loader == null || loader.loadError || loader.www == null)
        {
            return null;
        }
        return loader.www.text;
    }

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

    private static IEnumerator Load<T>(string file, Action<T> onLoaded) where T : class
    {
        ResLoader loader = null;
        bool done = false;
        ResManager.Instance.GetRes(DataDir + file, delegate(ResLoader data) { loader = data; done = true; });
        while (!done)
        {
            yield return null;
        }
        T table = Parse<T>(ReadText(loader));
        ResManager.Instance.RemoveRes(new string[] { DataDir + file });
        onLoaded(table);
    }

    private static Dictionary<string, T> ToDic<T>(List<T> list, Func<T, string> key)
    {
        Dictionary<string, T> dic = new Dictionary<string, T>();
        if (list != null)
        {
            foreach (T item in list)
            {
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
        yield return Load<List<CardsConfig>>("Cards.json", list =>
        {
            heroBaseConfigIDDic = ToDic(list, a => a._id);
            heroBaseConfigNameDic = ToDic(list, a => a.BaseData.Name);
        });
        yield return Load<List<CardsAbuteValueConfig>>("CardsAbuteValue.json", list => CardsAbuteValueConfigDic = ToDic(list, a => a._id));
        yield return Load<List<FragmentConfig>>("Fragment.json", list => fragmentConfigNameDic = ToDic(list, a => a.Name));
        yield return Load<List<EquipmentConfig>>("Equipment.json", list =>
        {
            equipmentNameDic = ToDic(list, a => a.Name);
            equipmentIDDic = ToDic(list, a => a._id);
        });
        yield return Load<List<ShopConfig>>("Shop.json", list => shopConfigDic = ToDic(list, a => a._id));
        yield return Load<List<GetNewCardPriceConfig>>("GetNewCardPrice.json", list =>
        {
            cardPricesConfig = new Dictionary<GetNewCardType, GetNewCardPriceConfig>();
            if (list != null)
            {
                list.ForEach(a => cardPricesConfig[a.NewCardType] = a);
            }
        });
        yield return Load<List<VIPConfig>>("VIP.json", list => vipConfigDic = ToDic(list, a => a._id));
        yield return Load<List<VIPGiftConfig>>("VIPGift.json", list => vipGiftConfigDic = ToDic(list, a => a._id));
        yield return Load<List<ChargeConfig>>("Charge.json", list => chargeConfigList = list ?? new List<ChargeConfig>());
        yield return Load<TurntableBack>("Turntable.json", data => tTurntableBacks = data ?? new TurntableBack());
        yield return Load<List<NewbiGuideConfig>>("NewbiGuide.json", list => NewbiGuideConfigs = list ?? new List<NewbiGuideConfig>());
        yield return Load<List<LevelDataConfig>>("LevelData.json", list => levelDataConfig = list);
        yield return Load<List<LianXieSkillConfig>>("LianXieSkill.json", list => lianXieSkillConfigList = list ?? new List<LianXieSkillConfig>());
        yield return Load<FiefConfig>("Fief.json", data => { if (data != null) { data.Init(); } fiefConfig = data; });
        yield return Load<List<SkillLevelConfig>>("SkillLevel.json", list => skillLevelConfigList = list);
        yield return Load<List<SociatyDrawConfig>>("SociatyDraw.json", list => SociatyDrawConfigs = list);
        yield return Load<List<SociatyScienceConfig>>("SociatyScience.json", list => SociatyScienceConfigs = list);
        yield return Load<List<SociatyDonationConfig>>("SociatyDonation.json", list => SociatyDonationConfigs = list);
        yield return Load<List<SociatyLevelConfig>>("SociatyLevel.json", list => SociatyLevelConfigs = list);
        yield return Load<List<TalentConfig>>("Talent.json", list => talentConfigDic = ToDic(list, a => a._id));
        yield return Load<List<LimitConfig>>("Limit.json", list =>
        {
            RoleLimConfigDic = new Dictionary<LimitIdEum, LimitConfig>();
            if (list != null)
            {
                list.ForEach(a => RoleLimConfigDic[a.GetLimitId()] = a);
            }
        });
        yield return Load<List<StarPasssConfig>>("StarPass.json", list => StarPasssConfigs = list ?? new List<StarPasssConfig>());
        yield return Load<Dictionary<string, string>>("SkillUpDes.json", data => SkillUpDesDic = data);
        yield return Load<List<DailyLoginRewardsConfig>>("DailyLoginRewards.json", list => DaiyLoginRewardList = list ?? new List<DailyLoginRewardsConfig>());
        yield return Load<List<RoleLevelConfig>>("RoleLevel.json", list => roleLevelConfigDic = ToDic(list, a => a._id));
        yield return Load<List<TaskTableConfig>>("TaskTable.json", list => taskTableConfigDic = ToDic(list, a => a._id));
        yield return Load<List<ZhuLingStoneConfig>>("ZhuLingStone.json", list => zhuLingConfigNameDic = ToDic(list, a => a.Name));
        yield return Load<List<ZhuLingStoneUpgradeConfig>>("ZhuLingStoneUpgrade.json", list => zhuLingUpgradeConfigList = list ?? new List<ZhuLingStoneUpgradeConfig>());
        yield return Load<List<EvolveCardCostConfig>>("EvolveCardCost.json", list => evolveCostList = list);
        yield return Load<List<ZhenConfig>>("PataStage.json", list => pataStageList = list);
        yield return Load<List<ZhenConfig>>("ActivityStage.json", list => activityStageList = list);
        yield return Load<List<FirstGetNewCardConfig>>("FirstGetNewCard.json", list => firstGetNewCardList = list);
        hasRead = true;
        reading = false;
        if (onDone != null)
        {
            onDone();
        }
    }

    public static ShopConfig GetShopConfig(string id)
    {
        ShopConfig cfg;
        shopConfigDic.TryGetValue(id, out cfg);
        return cfg;
    }

    public static VIPConfig GetVipConfig(int level)
    {
        VIPConfig cfg;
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
        return equipmentNameDic.Values.Where(a => a.EquipmentType == type).ToList();
    }

    public static List<LianXieSkillConfig> GetLianXieSkillConfig(string cardName)
    {
        return lianXieSkillConfigList.FindAll(a => a.CardName == cardName);
    }

    public static int GetSkillLevelUpCoin(int level)
    {
        if (skillLevelConfigList == null || skillLevelConfigList.Count == 0)
        {
            return 0;
        }
        SkillLevelConfig cfg = skillLevelConfigList.Find(a => a.Level == level);
        return cfg != null ? cfg.Coin : skillLevelConfigList[skillLevelConfigList.Count - 1].Coin;
    }

    public static void ReadLevelData(Action<List<LevelDataConfig>> callback)
    {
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
        get { return Config.GetDataPath("StageInfo.txt"); }
    }

    public static void SaveStageInfoDic(Dictionary<string, ZhenConfig> dic)
    {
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
        callback(dic ?? new Dictionary<string, ZhenConfig>());
    }
}
