/*
 * Shared static state for battles and their result screens, made up of tuning constants, reward
 * and experience results, and scene references that other scripts read and write directly.
 * GetFightReward turns a RewardForShow into DropFightCard entries in DropFightCards, and
 * AddDropFight merges them by strName. DropCardsManager and DropBigCardsManager later read that
 * list to fill their slots. GetTempRoleInfo compares the role info after a battle with the
 * player's current level and fills LvUpCount, GetExp and UseExp for the result window. Outside
 * INFINITI mode, each GetFightReward call starts from an empty drop list, while in INFINITI mode
 * drops pile up until ClearDropFightCards runs.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public static class DataSource
{
	#region 静态属性
	public static readonly int SkillBuffDuration = 8;
    public static readonly int IceDuration = 4;
	public static readonly int FireDuration = 8;        
	public static readonly int ThunderDaration = 8;
    public static readonly int PosionDuration = 8;
	
    public static readonly int FireValue = 4;
    public static readonly int ThunderValue = 40;
    public static readonly int PoisonValue = 30;
	
    public static readonly float AttackRate_Fighter = 3f;
    public static readonly float AttackRate_Ancher  = 3f;
    public static readonly float AttackRate_Wizard = 3f;

    public static bool AnimationTimeNor = true; //动画默认播放时间

    public static readonly float Dis_Front = 10;
    public static readonly float Dis_Middle = 21;
    public static readonly float Dis_Back = 33;

    public static readonly float ModleDes = 0.9f;
    public static readonly float ModleAdd = 1.3f;

    public static Vector3 GoFightSpeed = new Vector3(10, 0, 0);
    public static float SkillScale = 1.2f;

    public static float GoFillSpeed = 17f;

    public static float TeamMoveSpeed = 20.0F;

    public static float MaxAnimationSpeed = 2.2f;

    public static int ProfessionOverValue = 10;


    public static readonly int HurtRate_Fighter= 50;
    public static readonly int HurtRate_Ancher = 40;
    public static readonly int HurtRate_Wizard = 40;

    public static readonly float WalkSpeedAdd = 1.2f;
    public static readonly int SkillDurationTime = 7;

    public static bool PataWin = false;//检查是否完成了爬塔
    /// <summary>
    /// Boss战相关数据
    /// </summary>
	public static int BossCoin = 0;
	public static int BossExp = 0;
	/// <summary>
	/// 升级相关数据
	/// </summary>
	//战斗发放经验
	public static RoleInfo TempRoleInfo = null;
	public static double GetExp = 0;
	//升级消耗的经验
	public static double UseExp = 0;
	//玩家角色升了几级
	public static int LvUpCount = 0;

	//是否获得宝箱
	public static int OpenTreasureNum = 0;
	public static bool BWaitToOpenTreasure = false;
	public static float TimeValue = 0;
	public static float SpeedValue = 0;

	//天赋点数
	public static int PaTaTianFuCount = 0;
	
	//自动对战刷新阵容
	public static List<BattleConfig> CurrentPlyaerTeam = new List<BattleConfig>();

	public static bool BAutoFight = false;

	
	//掉落道具
	public static List<DropFightCard> DropFightCards = new List<DropFightCard>();

	public static bool HasAidHero;
	public static bool HasFriendHero;
	public static int AddFriendShip;
	public static string AidHeroRoleId;
	
	public static double MakeDamageBoss = 0;

	public static int Win_star = 0;
	
	//战斗结束后 判断是否自动刷新属性面板
	public static bool RefreshRoleInfo = false;//默认为fasle 不需要刷新 了

	//退出游戏
	public static bool LoginOut = false;

    //爬塔用到的怪物
    public static List<ZhenConfig> PaTaZhenConfigs = null;
    //当前爬塔怪物
    public static ZhenConfig CurrentEnemyZhen = null;

    //爬塔用的奖励数据
    public static RewardForShow RewardForShow = new RewardForShow();

    //竞技场当前的挑战的怪物
    public static Dictionary<int, HeroSimpleConfig> JjcCurrentEnemyZhen;

    public static int LeaderValueCurrent = 0;

    public static HeroManager Boss;

    //Boss 上一次的段位
    public static int LastChapter = -1;

    //对话列表
    public static Dictionary<string, NpcDialogConfig> DiaList = new Dictionary<string, NpcDialogConfig>();

    /// <summary>
    /// 当前爬塔关卡需要掉落的碎片武将
    /// </summary>
    public static List<HeroConfig> DropFragment = new List<HeroConfig>();

    /// <summary>
    /// 战斗胜利后回复万分之
    /// </summary>
    public static int HpRecover_WinStep = 10;

    /// <summary>
    /// 出战限制关卡重复的英雄
    /// </summary>
    public static List<ZhenConfig> SelectLitmitDup = new List<ZhenConfig>();

    public static GameObject SaveScence;

    public static GameObject Selector;

    public static GameManager GameManager;

    public static Transform PoolTransform;

    public static bool Map_isShowCenter = false;

    public static Vector3 WolrdPositonForEntertainment = Vector3.zero;

    public static Dictionary<int, List<LiLianCardInfoConfig>> LilianCardInfoConfig;

    public static Dictionary<int, HeroSimpleConfig> MyFieldEnemys;

	#endregion


    public static bool hasSelectServer = false;

    public static bool hasQUASALIALoginBack = false;

	#region 静态函数
    /// <summary>
    /// 攻击CD
    /// </summary>
    /// <param name="i"></param>
    /// <returns></returns>
	public static float GetAttackRate(int i)
	{
        // Index 0, 1 and 2 pick the fighter, archer and wizard cooldowns, and any other index
        // falls back to the archer value. All three are set to 3f here, so every index returns 3
        // at present.
        switch(i)
        {
            case 0:
                 return DataSource.AttackRate_Fighter;
            case 1:
                return DataSource.AttackRate_Ancher;
            case 2:
                return DataSource.AttackRate_Wizard;
            default:
                return DataSource.AttackRate_Ancher;
        }

	}

    /// <summary>
    /// 卡牌底图
    /// </summary>
    /// <param name="quality"></param>
    /// <returns></returns>
    public static string GetImageInfo(int quality)
    {
        // Groups card quality 0–9 into five background names, mostly in pairs: quality 6 gives "3"
        // and quality 9 gives "5". Any quality outside 0–9 falls through to null, so callers that
        // build a texture name must pass a valid quality.
        switch(quality)
        {
            case 0:
            case 1:
            case 2:
                return "1";
            case 3:
            case 4:
                return "2";
            case 5:
            case 6:
                return "3";
            case 7:
            case 8:
                return "4";
            case 9:
                return "5";
        }

        return null;
    }

    public static int Step;
    /// <summary>
    /// 新手引导剧情暂停
    /// </summary>
    public static void PauseGame()
    {
        // Does nothing when no GameManager is registered or the battle has not started, so it can
        // be called at any time during the guide.
        if (GameManager != null && GameManager.MyGameStart)
        {
            GameManager.PauseTime();
        }

    }

    /// <summary>
    /// 获得掉落的战斗卡牌
    /// </summary>
    /// <param name="data"></param>
    /// <returns></returns>
	static void AddDropFight( DropFightCard data , bool bSingle = false)
	{
		// Merges by strName. The existing entry is updated and the incoming object is discarded.
		// The loop does not break, so every entry with the same name gets updated. In normal mode
		// the counts add up, for example two drops of "C123" with counts 2 and 3 leave one entry
		// with count 5. In single mode Singlecount is overwritten with the new count instead of
		// summed.
		bool hascanshu = false;
		for(int i=0;i<DropFightCards.Count;i++)
		{
			if(DropFightCards[i].strName == data.strName)
			{
                if (bSingle)
                {
                    DropFightCards[i].Singlecount = data.count;
                }
                else
                {
                    DropFightCards[i].count += data.count;
                }
				
				hascanshu = true;
			}
		}
		if(!hascanshu)
		{
			DropFightCards.Add(data);
			// When a single-mode drop is new, every entry already in the list, not just the new
			// one, gets its Singlecount set to the new drop's count.
			if(bSingle)
			{
				for(int i=0;i<DropFightCards.Count;i++)
				{
					DropFightCards[i].Singlecount = data.count;
				}
			}
		}
	}

	/// <summary>
	/// Type decides which config field is filled: MyHeroConfig for Card and Frag, MyEquipmentConfig
	/// for Equip and EquipFrag, and zhuLingStoneConfig for Soul. The other types carry only strName
	/// and count.
	/// </summary>
	public class DropFightCard
	{
		public enum RewaedType
		{
			None,
			Card,
			Frag,
			Soul,
			TalentBook,
			FriendShip,
			TalentPoint,//天赋碎片
			Stone,
			LiLianbi,
            Diamond,
            Equip,
            EquipFrag
		}

		public RewaedType Type;
        public string strName;
		public HeroConfig MyHeroConfig;
        public ZhuLingStoneConfig zhuLingStoneConfig;
        public EquipmentConfig MyEquipmentConfig;
		public int count;
		public int Singlecount;
        public int County;//魔神塔出现的数量
     }


	/// <summary>
	/// 包含升级的历练数据
	/// </summary>
	/// <param name="info"></param>
    public static void GetTempRoleInfo(RoleInfo info)
    {
        // A null info or a level below the current one counts as no level-up data. Only
        // TempRoleInfo and GetExp are cleared, so LvUpCount and UseExp keep their previous values.
        if (info == null || info.Level < UIDataManager.Instance.role.RoleInfo.Level) //小于当前等级
        {
            TempRoleInfo = null;
            GetExp = 0;
        }
        else
        {
            TempRoleInfo = info;
            // Counts levels gained, for example 12 after the battle against 10 now gives 2.
            LvUpCount = TempRoleInfo.Level - UIDataManager.Instance.role.RoleInfo.Level;
            // Experience comes from the current enemy formation rather than from info, and is
            // clamped so it never goes below 0.
            GetExp = CurrentEnemyZhen != null ? CurrentEnemyZhen.Exp : 0;
            GetExp = Mathf.Max(0, (float)GetExp);
            // Stores the level and leadership from before the battle on the result window so it
            // can show the change.
            newBattleWin.Instance.CurLevel = UIDataManager.Instance.role.RoleInfo.Level;
            newBattleWin.Instance.Curleader = UIDataManager.Instance.role.RoleInfo.Leadership;

            // Boss fights replace the formation's experience with a fixed 300, applied after the
            // clamp.
            if (GameManager.GAMEMODE == GameManager.GameMODE.BOSS)
            {
                GetExp = 300;
            }

            // After a level-up, UseExp is the experience that was still missing for the next
            // level, for example LvExp 1000 minus Exp 700 gives 300. Without a level-up, all the
            // gained experience counts as used.
            if (LvUpCount > 0)
            {
                UseExp = UIDataManager.Instance.role.RoleInfo.LvExp - UIDataManager.Instance.role.RoleInfo.Exp;
            }
            else
            {
                UseExp = GetExp;
            }
        }
    }

    public static void GetFightReward(RewardForShow reward , bool btianfudian = false)
    {

       // INFINITI mode keeps earlier entries so rewards from consecutive fights add up in one
       // list.
       if (GameManager.GAMEMODE != GameManager.GameMODE.INFINITI)
       {
           DropFightCards.Clear();
       }

        //hero
        //!!卡牌的碎片是卡牌表里 id为name的道具
        if (reward.CardDic != null)
        {
            var em = reward.CardDic.GetEnumerator();
            while (em.MoveNext())
            {
                string key = em.Current.Key;
                if (string.IsNullOrEmpty(key))
                    continue;

                // Card keys have the form "name,quality". Keys with no comma, or whose quality
                // part is not exactly one digit, are skipped: "Hero,5" is used, while "Hero,10"
                // and "Hero,x" are not.
                string[] strs = key.Split(new char[] { ',' });
                if (strs.Length < 2)
                    continue;

                string name = strs[0];
                string lvstr = strs[1];
                if(lvstr.Length > 1)
                    continue;

                if (!char.IsDigit(lvstr[0]))
                    continue;


                CardsConfig c = UIDataManager.Instance.GetHeroBaseConfigByName(name);
                short lv = Convert.ToInt16(lvstr);
                // A card that is a first card and dropped at purple quality is raised to orange
                // before its id and quality are set.
                if (Config.GetIsFirstCardName(c.BaseData.Name) && lv == (short)QualityType.PURPLE)
                {
                    lv = (short)QualityType.ORANGE;
                }

                // The id is "C", then the config id, then the quality group. For example _id 12 at
                // quality 5 gives "C123". Qualities 5 and 6 give the same id, so they merge into
                // one entry in AddDropFight.
                string strId = "C" + c._id + GetlvQuality(lv);
                HeroSimpleConfig simple = c.CardsToSimple();
                simple.Quality = lv;

                DropFightCard card = new DropFightCard()
                {
                    count = em.Current.Value,
                    strName = strId,
                    Type = DropFightCard.RewaedType.Card,
                    MyHeroConfig = simple.GetHeroConfigFromSimple(true)
                };

                AddDropFight(card, false);

            }
        }


        //英雄碎片
        if (reward.FragDic != null)
        {
            var em = reward.FragDic.GetEnumerator();
            while (em.MoveNext())
            {
                string key = em.Current.Key;
                if (string.IsNullOrEmpty(key))
                    continue;

                string name = key;
                // Fragment keys are plain hero names. Names without a config are skipped, and the
                // quality comes from the config's own default instead of the key.
                CardsConfig cardsConfig = UIDataManager.Instance.GetHeroBaseConfigByName(name);
                if (cardsConfig == null)
                    continue;

                HeroSimpleConfig simple = cardsConfig.CardsToSimple();
                int lv = simple.Quality;
                string strId = "C" + cardsConfig._id + GetlvQuality(lv);
                DropFightCard card = new DropFightCard()
                {
                    count = em.Current.Value,
                    strName = strId,
                    Type = DropFightCard.RewaedType.Frag,
                    MyHeroConfig = simple.GetHeroConfigFromSimple(true)
                };

                AddDropFight(card, false);
            }
        }

        //装备
        if (reward.EquipDic != null)
        {
            var em = reward.EquipDic.GetEnumerator();
            while (em.MoveNext())
            {
                string key = em.Current.Key;
                if (string.IsNullOrEmpty(key))
                    continue;

                DropFightCard card = new DropFightCard()
                {
                    count = em.Current.Value,
                    strName = key,
                    Type = DropFightCard.RewaedType.Equip,
                    MyEquipmentConfig = DataReader.equipmentNameDic[key]
                };
                AddDropFight(card, false);
            }
        }

        //装备碎片
        if (reward.EquipFragDic != null)
        {
            var em = reward.EquipFragDic.GetEnumerator();
            while (em.MoveNext())
            {
                string key = em.Current.Key;
                if (string.IsNullOrEmpty(key))
                    continue;

                DropFightCard card = new DropFightCard()
                {
                    count = em.Current.Value,
                    strName = key,
                    Type = DropFightCard.RewaedType.EquipFrag,
                    MyEquipmentConfig = DataReader.equipmentNameDic[key]
                };

                AddDropFight(card, false);
            }
        }

        //道魂石
        if (reward.ZhuLingStoneList != null)
        {
            var em = reward.ZhuLingStoneList.GetEnumerator();
            while (em.MoveNext())
            {
                string key = em.Current.Key;
                if (string.IsNullOrEmpty(key))
                    continue;

                ZhuLingStoneConfig config = UIDataManager.Instance.GetZhuLingConfig(key);
				string strId = string.Empty;
				// County stays 0 for stones added here.
				int County = 0;
                strId = "NoteLingSprite" + config._id;
                DropFightCard card = new DropFightCard()
                {
                    count = em.Current.Value,
                    strName = strId,
                    Type = DropFightCard.RewaedType.Soul,
                    County = County,
                    zhuLingStoneConfig = config
                };

                AddDropFight(card, false);
                Debug.Log("[dev:g]灵魂石"+card.strName+"         count:"+card.count);
            }
        }

        //最终的天赋（爬塔才计算，统一发放到人物之前）
        if (reward.SP != 0 && !btianfudian)
        {
            DropFightCard card = new DropFightCard()
            {
                strName = "tianfudian",
                Type = DropFightCard.RewaedType.TalentPoint,
                count = reward.SP
            };

            AddDropFight(card, true);
            PaTaTianFuCount += card.count;
        }

        // The lilianbi amount comes from the current enemy formation, not from the reward, and is
        // added even if the reward holds nothing else.
        if (CurrentEnemyZhen != null && CurrentEnemyZhen.Lilian != 0)
        {
            DropFightCard card = new DropFightCard()
            {
                count = CurrentEnemyZhen.Lilian,
                strName = "lilianbi",
                Type = DropFightCard.RewaedType.LiLianbi,
            };
            AddDropFight(card, false);
        }

        // Diamonds are skipped when btianfudian is set, and use single mode like talent points.
        if (reward.Diamond > 0 && !btianfudian)
        {
            DropFightCard card = new DropFightCard()
            {
                count = reward.Diamond,
                Type = DropFightCard.RewaedType.Diamond,
                strName = "new_yuanbao"
            };
            AddDropFight(card ,true);
        }


	}



    /// <summary>
    /// 依据卡牌的品质返回品阶
    /// </summary>
    /// <param name="quality"></param>
    /// <returns></returns>
    public static int GetlvQuality(int quality)
    {
        // Maps quality to a grade in pairs, 1–2 to 1 up to 9 to 5, for example 7 gives 4. Any
        // other value, including 0, gives 0. GetImageInfo differs here, since it treats 0 as "1"
        // and returns null for unknown values.
        switch (quality)
        {
            case 1:
                return 1;
            case 2:
                return 1;
            case 3:
                return 2;
            case 4:
                return 2; 
            case 5:
                return 3;
            case 6:
                return 3;
            case 7:
                return 4;
            case 8:
                return 4;
            case 9:
                    return 5;
            default:
              return 0;
        }
    }



    /// <summary>
    /// Empties the shared list that the drop slot managers read, so slots filled after this show
    /// nothing.
    /// </summary>
    public static void ClearDropFightCards()
    {
        DropFightCards.Clear();
    }
    #endregion

    public static bool XinShouStep1Finish = true;
    public static bool XinShouStep2Finish = true;
    public static bool XinShouStep3Finish = true;

    public static bool newguide = false;

    public static int newstep = 0;

}
