/*
 * Keeps the client-side state of the signed-in account in one shared object reached through
 * Instance: user, role, card bag, shop lists, guild, team layouts and stage records. Assigning
 * role fills in any missing inventory collections. InitBag then builds the HeroConfig bag from
 * role.Bag and loads the per-user team layouts, which link saved card ids back to bag instances.
 * Server results flow into AddRewardData, which merges them into role and Bag and sends PureMVC
 * notifications so views refresh. Stage stars and stage info are fetched on demand through
 * callbacks and cached, and ClearAccountData resets the account state on logout.
 */
using System;
using PureMVC.Interfaces;
using PureMVC.Patterns;
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class UIDataManager
{
	#region 数值
	public BattleType Battle_Type;
	public enum BattleType : int
	{ 
		Normal,
		Hard
	}
	public bool MoveToLastChapter = true;
	public int qiRiDay = 1;
	public ShowCardConfig ShowCardConfig;
	public bool isTask;
	public bool newUser = false;
	public int taskChapter = 0;
	public int Diamond;
	public int Coin;
    public double Exp;//当前百分百的经验

	/// <summary>
	/// Shared access point that the methods below also go through, for example Instance.Bag and
	/// Instance.role.
	/// </summary>
	public static UIDataManager Instance;

	/// <summary>
	/// Current chapter and stage selection; BuyShopItem sends both with each purchase, and they are
	/// the stage whose remaining tries are raised after a hard-stage purchase.
	/// </summary>
	public int chapterSelected = 1;
	public int sectionSelected = 1;

	// 我申请过的公会
	public List<SociatyApplyConfig> ApplySociatyList;

	private User mUser;
	private Role mRole;
	private FriendBag mFriendBag;
	private SociatyConfig mSociatyConfig;

	// 当前用户 
	public User user
	{
		get
		{
			return mUser;
		}
		set
		{
			if(mUser != value){
				mUser = value;
			}
		}
	}

	// 我的主角 
	public HeroConfig HeadCard;

	// 我的卡牌背包 
	public List<HeroConfig> Bag;

	/// <summary>
	/// Both tick counters start at 0 and are not changed by any method shown here.
	/// </summary>
	public long serverTicks = 0;
	public long localTicks = 0;

	public int LoginNum;
	#endregion

	/// <summary>
	/// Each shop has a pair: its item list config, and a dictionary that groups that shop's items
	/// by ShopItemType.
	/// </summary>
	public ShopItemListConfig ShopItemListConfig;
	public Dictionary<ShopItemType, List<ShopItemConfig>> NewShopItemConfigDictionary;
	public ShopItemListConfig WinShopItemListConfig;
	public Dictionary<ShopItemType, List<ShopItemConfig>> WinShopItemConfigDictionary;
	public ShopItemListConfig LilianShopItemListConfig;
	public Dictionary<ShopItemType, List<ShopItemConfig>> LilianShopItemConfigDictionary;
	public ShopItemListConfig FriendShopItemListConfig;
	public Dictionary<ShopItemType, List<ShopItemConfig>> FriendnShopItemConfigDictionary;

	// 我的角色 
	public Role role
	{
		get
		{
			return mRole;
		}
		set
		{
			// The body runs only when a different instance is assigned, so assigning the same role
			// again does not re-run statistics setup.
			if (mRole != value) {
				mRole = value;
                // Assigning null stores it and stops here, so Global.CurrentRole keeps the
                // previous role and nothing is initialised.
                if (mRole == null)
                {
                    return;
                }
				// Empty collections replace null ones so AddRewardData, GetFragmentConut and
				// GetHasDebrisCard can call Find, Add and AddRange on them without their own null
				// checks.
				if (mRole.Bag == null) {
					mRole.Bag = new List<HeroSimpleConfig> ();
				}
				if (mRole.Fragments == null) {
					mRole.Fragments = new List<FragmentSimpleConfig> ();
				}
				if (mRole.ZhuLingStone == null) {
					mRole.ZhuLingStone = new List<ZhuLingStoneConfig> ();
				}
				if (mRole.AllEquipment == null) {
					mRole.AllEquipment = new List<EquipmentBag> ();
				}
				if (mRole.AllEquipmentFragment == null) {
					mRole.AllEquipmentFragment = new List<EquipmentFragment> ();
				}
				if (mRole.AllRewardList == null) {
					mRole.AllRewardList = new Dictionary<string, int> ();
				}
				// Global.CurrentRole is set only after the collections are filled, so anything
				// reading it sees a complete role.
				Global.CurrentRole = value;
				StatisticsManager.Instance.Init ();
			}
		}
	}

	// 我的好友背包 
	public FriendBag friendBag {
		get
		{
			return mFriendBag;
		}
		set
		{
			// The notification is sent on every assignment, even when the same bag or null is
			// assigned again.
			mFriendBag = value;
			Facade.Instance.SendNotification("UPDATE_FRIEND");
		}
	}
	// 陌生人
	public List<FriendInfo> strangers;

	// 公会信息  
	public SociatyConfig sociatyConfig {
		get
		{
			return mSociatyConfig;
		}
		set
		{
			mSociatyConfig = value;
			// SociatyScience gets an empty dictionary so later lookups on a newly loaded guild do
			// not meet null.
			if(mSociatyConfig != null && mSociatyConfig.SociatyScience == null)
			{
				mSociatyConfig.SociatyScience = new Dictionary<string, int> ();
			}
			if (value != null) {
				// Being in a guild makes the pending application list meaningless, so it is
				// dropped.
				ApplySociatyList = null;
				if (mSociatyMemberConfig == null) {
					// The member list is requested only while the own position is still unknown.
					// When it arrives, both the full list and this role's entry (matched on
					// role._id) are stored. If the role is not in the list, mSociatyMemberConfig
					// stays null and the next guild assignment asks again.
					Cmds1.HandleSociatyMemberList (mSociatyConfig._id, (List<SociatyMemberConfig> data) => {
						mSociatyMembers = data;
						mSociatyMemberConfig = data.Find (a => a._id == role._id);
					}, null);
				}
			} else {
				// Leaving the guild (null) forgets the own position, so the next join fetches
				// members again.
				mSociatyMemberConfig = null;
			}
		}
	}
	// 职位信息
	public SociatyMemberConfig mSociatyMemberConfig;
	// 公会成员列表
	public List<SociatyMemberConfig> mSociatyMembers;

	// 检查卡牌是否可进化
	public bool GetHasEvoLeCard()
	{
		// For each card, every bag card with the same Name and the same Quality is gathered; two
		// or more means one can feed another. Example: two copies of a card at quality 3, below
		// its MaxQuality, with Leadership other than 999, return true. Checks use the first card
		// of the group, and the loop stops at the first hit.
		foreach (var voo in Bag)
		{
			HeroConfig vo = voo;
			var list = Bag.FindAll(a => a.Name == vo.Name && a.LvData.Quality == vo.LvData.Quality);

			if (list.Count > 1)
			{
				HeroConfig vo1 = list[0];
				if (vo1.LvData.Leadership != 999 && vo1.LvData.Quality >= 3 && !GetCardReachMaxQuailty(vo1))
				{
					return true;
				}
			}
		}
		
		return false;
	}

	// 检查是否有碎片卡牌       
	public bool GetHasDebrisCard()
	{
		//检查是否有可以合成的卡牌，大于等于可以合成数同时还没进化到满级
		FragmentConfig obj;
		// Returns true as soon as any owned fragment stack reaches its configured CombineCount;
		// the entry named "万能碎片" never counts. The config is looked up by the fragment's full
		// name.
		foreach (FragmentSimpleConfig fragVo in role.Fragments)
		{
			obj = Instance.GetFragmentConfigByFragmentName(fragVo.Name);
			if (fragVo.Count >= obj.CombineCount && obj.Name != "万能碎片")
			{
				return true;
			}
		}
		return false;
	}

	//卡牌进化到满级，不显示碎片达到标志
	public bool GetCardReachMaxQuailty(HeroConfig vo)
	{
		// Only exact equality with MaxQuality counts as maxed.
		int curr = vo.LvData.Quality;
		int max = vo.MaxQuality;
		if (curr == max)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// 后台通知广播的消息 编码前 
	/// </summary>
	/// <value>The noti message.</value>
	public List<NoticeConfig> NoticeList = new List<NoticeConfig>(); 

	//储存章节关卡数据消息体
	//战斗地图具体关卡的通关记录信息
	public StageClearRecordConfig stageClearRecord
	{
		get
		{
			return _stageClearRecord;
		}
		set
		{
			// Both the property and the public backing field are used; ClearAccountData and the
			// star and try-count methods read and write _stageClearRecord directly.
			if( _stageClearRecord != value){
				_stageClearRecord = value;
			}
		}
	}
	public StageClearRecordConfig _stageClearRecord;

	/// <summary>
	/// Per-chapter star cache: chapter → list of 8 star values, where index = section − 1. It is
	/// filled by GetChapterStar and changed in place by SetLevelStar.
	/// </summary>
	private Dictionary<int, List<int>> starAmountDic = new Dictionary<int, List<int>>();



	public List<NoticeConfig> MailList ; 

	public int localGuideStep
	{
		get
		{
			// The guide step is stored in PlayerPrefs under a key built from the user name, so
			// each account on the device has its own step. -1 means no user is set or nothing has
			// been saved yet.
			if (user != null && PlayerPrefs.HasKey(Config.GetDataPath(("GuideStep_" + user.name))))
			{
				return PlayerPrefs.GetInt(Config.GetDataPath(("GuideStep_" + user.name)));
			}
			return -1;
		}
		set
		{
			// With no user set the write is dropped, because there is no key to store it under.
			if (user != null)
			{
				PlayerPrefs.SetInt(Config.GetDataPath("GuideStep_" + user.name), value);
		  }
		}
	}

	public Dictionary<string, object> GuideDictionary;

	public List<EvolveCardCostConfig> evolveCostList;

	public List<ZhenConfig> activityDupList;

	public List<List<ZhenConfig>> litmitDupList;

	/// <summary>
	/// Created at declaration and emptied, not nulled, on logout, so callers can use it without a
	/// null check.
	/// </summary>
	public Dictionary<string, CardItemConfig> cardCollectConfig = new Dictionary<string, CardItemConfig>();


	//清理账号信息 退出账号时候需要把一些数据清空
	public void ClearAccountData()
	{
		// Fields are cleared directly instead of through the setters, so logout sends no
		// UPDATE_FRIEND notification and does not touch Global.CurrentRole or statistics.
		strangers = null;
		//设置为非新手
		newUser = false;

		mFriendBag = null;

		mUser = null;
		mRole = null;

		AidRole = null;

		battleDic = null;

		arenaBattleConfig = null;

		_stageClearRecord = null;

		MailList = null;

		roleDailyLoginRewRecordConfig = null;

		roleChargeRecordConfig = null;

		mSociatyConfig = null;

		mSociatyMemberConfig = null;

		bossList = null;

		RewardChapterList = null;

		roleGetCardRecordConfig = null; 

		// starAmountDic and cardCollectConfig are emptied instead of set to null because other
		// code uses them without null checks.
		starAmountDic.Clear();

		cardCollectConfig.Clear();

        NewGuildManager.Instance.Clear();
	}

	//获取我的战力 
	public double GetMyFighting()
	{
		double num = 0;
		// Team key 1 is summed. Each hero is refreshed before HeroFightNum, so the total reflects
		// current stats, and empty slots add nothing. With no layout for key 1 the result is 0.
		List<BattleConfig> battleConfigs = GetBattleConfig(1);
		if (battleConfigs != null)
		{
			for (int i = 0; i < battleConfigs.Count; i++)
			{
				var bat = battleConfigs[i];
				if (bat.hero != null)
				{
					bat.hero.ReFreshHeroConfig();
				}
				if (bat.hero == null)
				{
					continue;
				}
				num = num + bat.hero.HeroFightNum();
			}
		}
		return  num;
	}

	double arenaZhenFighting = 0;
	//获取本地保存的竞技场战力
	public double GetArenaZhenFighting()
	{
		// Reads the arena slots without refresh, so it sums the cached slot heroes from the last
		// refresh of GetArenaBattleConfig.
		arenaZhenFighting = 0;
		List<BattleConfig> battleConfigs = GetArenaBattleConfig();

		for (int i = 0, count=battleConfigs.Count; i < count;i++)
		{
			var bat = battleConfigs[i];
			if (bat.hero != null)
			{
				arenaZhenFighting = arenaZhenFighting + bat.hero.HeroFightNum();
			}
		}
		return arenaZhenFighting;
	}

	/// <summary>
	/// One list is reused: GetArenaZhen clears and refills it on each call, so a list a caller got
	/// earlier changes on the next call.
	/// </summary>
	List<HeroConfig> ArenaZhen = new List<HeroConfig>();
	//获取本地保存的竞技场战斗阵型
	public List<HeroConfig> GetArenaZhen()
	{
		ArenaZhen.Clear ();
		List<BattleConfig> battleConfigs = GetArenaBattleConfig();
		for (int i = 0, count = battleConfigs.Count; i < count;i++)
		{
			var bat = battleConfigs[i];
			if (bat.hero != null)
			{
                ArenaZhen.Add(bat.hero);
			}
		}
		return ArenaZhen;
	}

	List<BattleConfig> arenaBattleConfig;

	/// <summary>
	/// Six arena slots are created once and then reused. A first call, or refresh = true, rebuilds
	/// them from role.DefaultZhen.Heros in order: the key becomes the seat, the value is looked up
	/// as a bag card id, and a found card is marked OnZhen = 2. Example: three entries fill slots
	/// 0–2, and slots 3–5 are reset to seat 0 with no hero. If DefaultZhen has no heroes, the slots
	/// keep their previous contents.
	/// </summary>
	public List<BattleConfig> GetArenaBattleConfig(bool refresh = false)
	{
		if (arenaBattleConfig == null)
		{
			refresh = true;
			arenaBattleConfig = new List<BattleConfig>();
			for (int k = 0; k < 6; k++)
			{
				BattleConfig bc = new BattleConfig();
				arenaBattleConfig.Add(bc);
			}
		}
		if (refresh)
		{
			int index = 0;

			if (role.DefaultZhen != null &&
			    role.DefaultZhen.Heros != null &&
			    role.DefaultZhen.Heros.Count > 0)
			{
				foreach (var bc in role.DefaultZhen.Heros)
				{
					var battle = arenaBattleConfig[index];
					battle.seat = bc.Key;
					battle.hero = Instance.Bag.FirstOrDefault(o => o._id == bc.Value);
					if (battle.hero != null)
					{
						battle.hero.OnZhen = 2;
					}
					index++;
				}
				for (; index < 6; index++)
				{
					var battle = arenaBattleConfig[index];
					battle.seat = 0;
					battle.hero = null;
				}
			}
		}
		return arenaBattleConfig;
	}

	/// <summary>
	/// A null list or a list whose slots all lack a hero counts as an empty team.
	/// </summary>
	private bool CheckTeamIsNull(List<BattleConfig> battleConfigs)
	{
		if (battleConfigs == null)
		{
			return true;
		}
		foreach (BattleConfig bat in battleConfigs)
		{
			if (bat.hero != null)
			{
				return false;
			}
		}
		return true;
	}

	//获取新手引导的配置
	public NewbiGuideConfig GetNewGuildConfig(string GuideNum, string GuideAction)
	{
		// Returns the first guide entry matching both GuideAction and GuideNum, or null if none
		// matches.
		NewbiGuideConfig ngc = DataReader.NewbiGuideConfigs.Find(a => a.GuideAction == GuideAction && a.GuideNum == GuideNum);
		return ngc;
	}

	//获取SimpleConfigs的HeroConfig
	public List<HeroConfig> GetHeroConfigFromSimple(List<HeroSimpleConfig> param)
	{
		List<HeroConfig> result = new List<HeroConfig>();
		for (int i = 0, count = param.Count; i < count;i++)
		{
			// Each card is built with refreshed attributes and OnZhen 0; team membership is set
			// again later by the battle layout code.
			result.Add(param[i].GetHeroConfigFromSimple(refreshAtt: true, onZhen: 0));
		}
		return result;
	}

	//获取碎片数量
	public int GetFragmentConut(FragmentConfig vo)
	{
		// Fragments are matched by Name; a fragment the role does not own counts as 0.
		FragmentSimpleConfig simpleVo = role.Fragments.Find(a => a.Name == vo.Name);
		int num = simpleVo == null ? 0 : simpleVo.Count;
		return num;
	}

	//初始化背包
	public void InitBag()
	{
		// Order matters: Bag must exist before HeadCard is looked up, and before GetBattleConfig
		// links saved team ids to bag cards. The notifications are sent last, once the data is
		// complete.
		if (mRole == null)
		{
			return;
		}
		Bag = GetHeroConfigFromSimple(mRole.Bag);
		HeadCard = Bag.Find(t=> t._id == mRole.RoleInfo.HeadCardId);
		GetBattleConfig();
		Facade.Instance.SendNotification("UPDATE_BAG");
		Facade.Instance.SendNotification("UPDATE_EquipBag");
	}
	
	//增加背包卡牌
	public void AddBag(List<HeroConfig> param)
	{
		// Only the view bag grows here; role.Bag is not changed.
		Bag.AddRange(param);
		Facade.Instance.SendNotification("UPDATE_BAG");
	}

	// 刷新卡牌配置 
	public HeroConfig RefrehHeroConfig(HeroConfig config)
	{
		// The passed card is refreshed. Then the bag entry with the same _id is replaced by a new
		// HeroConfig rebuilt from its simple form, and that new instance is returned. It is null
		// if the id is not in Bag. Team slots still point at the old instance until BagDataChange
		// runs.
		config.ReFreshHeroConfig(true);
		int index = Bag.FindIndex(a => a._id == config._id);
		if (index != -1)
		{
			var targetHeroConfig = Bag[index];
			Bag[index] = targetHeroConfig.HeroToSimlep().GetHeroConfigFromSimple(true);
			return Bag[index];
		}
		return null;
	}

	//获取等级限制
	public LimitConfig GetRolLimitConfig(LimitIdEum value)
	{
		// Returns null when the limit table is not loaded or has no entry for the given id.
		LimitConfig data = null;
		if (DataReader.RoleLimConfigDic != null && DataReader.RoleLimConfigDic.ContainsKey(value))
		{
			data = DataReader.RoleLimConfigDic[value];
		}
		return data;
	}

	//购买商品
	public void BuyShopItem(ShopConfig bagGridProp)
	{
		// The purchase runs only after the player confirms the dialog and has enough currency. The
		// request carries the shop item id and the current chapter and stage selection.
		MsgBox.Instance.Show(delegate(bool result){
			if (result)
			{
				if (UITool.CheckGoldLack(bagGridProp.currPrice, "额，元宝有点不足，要不小充来一发？")) {
					return;
				}
				UITool.ShowLoading();
				BuyData bir = new BuyData ();
				bir.BuyShopItemType=bagGridProp._id; bir.chapter=Instance.chapterSelected; bir.stage=Instance.sectionSelected;
				Cmds1.BuyShopItem(bir, (RewardConfig param) =>
				{
					// curBuyIndex is set by BuyShopItem(BuyShopItemType), so a direct call to this
					// overload acts on whatever type was bought last.
					if (curBuyIndex == BuyShopItemType.BuyHardStageNum) {
						// GitSt is split on ASCII and full-width parentheses and the second piece
						// is read as the number of tries. Example: "x(3)" gives ["x","3"], so 3
						// tries are added to the selected stage.
						string[] values = bagGridProp.GitSt.Split(new string[]{"(", ")", "（", "）"}, System.StringSplitOptions.RemoveEmptyEntries);
						AddLevelLastTimes(chapterSelected, sectionSelected, int.Parse(values[1]));
						Facade.Instance.SendNotification("UPDATA_STAGERECORD_INFO");
					}
					UITool.ShowFloatMsg ("购买成功, " + bagGridProp.effect + "+" + bagGridProp.effectValue, 2);
					UIDataManager.Instance.AddRewardData(param, false, true);
					UITool.ShowLoading(false, true, string.Empty);
					if (sendStatistic) {
						StatisticsManager.Instance.LogUserGold ();
					}
				}, null);
			}
		}, "提 示", "确定花费 [ff0000]"+bagGridProp.currPrice+" [-]元宝购买 "+"[00ff00]"+bagGridProp.effectValue +"[-] "+bagGridProp.effect, "确 定", "取 消", true);
	}

	private bool sendStatistic;

	private BuyShopItemType curBuyIndex;

	// 购买shopItem 
	public void BuyShopItem(BuyShopItemType index)
	{	
		// Records which item is being bought, for the purchase callback, and whether a statistics
		// log should follow it.
		curBuyIndex = index;
		sendStatistic = false;
		StatisticsManager.Instance.remain_Gold= Instance.role.RoleInfo.Diamond;
		if (index == BuyShopItemType.BuyFatigue) {
			sendStatistic = true;
			StatisticsManager.Instance.GoldType=52;
		}
		else if(index== BuyShopItemType.JJCNum){
			sendStatistic = true;
			StatisticsManager.Instance.GoldType = 54;
		}
		else if(index== BuyShopItemType.BuyHardStageNum){
			sendStatistic = true;
			StatisticsManager.Instance.GoldType = 56;
		}
		StatisticsManager.Instance.remain_Gold = Instance.role.RoleInfo.Diamond;
		StatisticsManager.Instance.GoldType=5;
		// The shop config is looked up by the enum member's name.
		ShopConfig item = DataReader.GetShopConfig(index.ToString());
		if (UITool.CheckGoldLack (item.currPrice, "额，元宝有点不足，要不小充来一发？")) {
			return;
		}
		if (item.effect == "挑战次数" && UITool.CheckGoldLack (item.currPrice, "元宝有点不足，果断充值，买买买！满血状态复活，还可再战100年！！")) {
			return;
		}
		BuyShopItem (item);
	}

	//添加奖励数据
	public void AddRewardData(RewardConfig param, bool replaceCard=false, bool showFloatMsg=true)
	{
		// With replaceCard false, new cards are appended to both role.Bag and the HeroConfig bag.
		// With true, each card whose _id exists in role.Bag replaces that entry, and the matching
		// Bag entry is refreshed from it. This path expects the same id to be present in Bag.
		// Cards with unknown ids are skipped.
		if (param.RewardCards!=null)
		{
			if (!replaceCard)
			{
				AudioTool.PlaySound("GetItemSound.mp3");
				role.Bag.AddRange(param.RewardCards);
				Bag.AddRange(GetHeroConfigFromSimple(param.RewardCards));
			}
			else
			{
				for (int i = 0, count=param.RewardCards.Count; i < count;i++)
				{
					HeroSimpleConfig tHero = param.RewardCards[i];
					int roleindex=role.Bag.FindIndex(t=> t._id == tHero._id);
					int index=Bag.FindIndex(t=> t._id == tHero._id);
					if (roleindex!=-1)
					{
						role.Bag[roleindex]=tHero;
						Bag[index].ReFreshHeroConfig(tHero, true);
					}
				}
			}
			Facade.Instance.SendNotification("UPDATE_BAG");
		}
		
		if (param.RewardFragments != null)
		{
			for (int index = 0, count = param.RewardFragments.Count; index < count; index++)
			{
				FragmentSimpleConfig fragment = param.RewardFragments[index];
				// Fragments are merged by Name. Example: an owned stack of 10 plus a reward of 5
				// becomes 15; an unowned name is added as a new entry.
				FragmentSimpleConfig frag = role.Fragments.Find(t => t.Name == fragment.Name);
				if (frag != null)
				{
					frag.Count += fragment.Count;
				}
				else
				{
					role.Fragments.Add(fragment);
				}
			}
			Facade.Instance.SendNotification("UPDATE_DEBRIS_BAG");
		}		
		
		if(param.roleInfo != null)
		{
			// The whole RoleInfo is replaced, and HeadCard is looked up again because the head
			// card id may have changed.
			role.RoleInfo = param.roleInfo;
			
			HeadCard = Bag.Find(t=> t._id == param.roleInfo.HeadCardId);
			Facade.Instance.SendNotification("UPDATE_ROLE_INFO");
		}
		
		// Tasks are replaced only when the task list itself is present.
		if(param.CurrTasks != null && param.CurrTasks.CurrTaskList != null)
		{
			role.CurrTasks = param.CurrTasks;
			Facade.Instance.SendNotification("UPDATE_TASK");
		}
		
		if(param.SevenTask != null)
		{
			role.SevenTask = param.SevenTask;
		}
		
		if (param.LimitDic != null)
		{
			role.LimitDic = param.LimitDic;
		}
		
		if (param.ZhuLingStoneList!=null)
		{			
			for (int index = 0, count = param.ZhuLingStoneList.Count; index < count; index++)
			{
				ZhuLingStoneConfig zhulinconfig = param.ZhuLingStoneList[index];
				// Spirit stones merge by Name the same way fragments do.
				ZhuLingStoneConfig zhulin = role.ZhuLingStone.Find(t => t.Name == zhulinconfig.Name);
				if (zhulin != null)
				{
					zhulin.Count += zhulinconfig.Count;
				}
				else
				{
					role.ZhuLingStone.Add(zhulinconfig);
					Log.Cly("zhulinconfig conut:"+zhulinconfig.Count, "");
				}
			}
			
			Facade.Instance.SendNotification("UPDATE_ZHULING_BAG");
		}
		
		if (param.EquipmentBagList != null)
		{
			// Equipment is appended without merging, so every entry in the reward becomes a
			// separate item.
			role.AllEquipment.AddRange(param.EquipmentBagList);
			
			Facade.Instance.SendNotification("UPDATE_EquipBag");
		}
		
		if (param.EquipmentFragmentList != null)
		{			
			for (int index = 0, count = param.EquipmentFragmentList.Count; index < count; index++)
			{
				EquipmentFragment fragment = param.EquipmentFragmentList[index];
				EquipmentFragment frag = role.AllEquipmentFragment.Find(t => t.Name == fragment.Name);
				if (frag != null)
				{
					frag.Count += fragment.Count;
				}
				else
				{
					role.AllEquipmentFragment.Add(fragment);
				}
			}
			
			Facade.Instance.SendNotification("UPDATE_PartEquip_BAG");
		}
		// The reward message is shown only when it is non-empty and the caller allows floating
		// messages.
		if (!string.IsNullOrEmpty(param.Message) && showFloatMsg)
		{
			UITool.ShowFloatMsg(param.Message, 2f);
		}
	}

	// 减少关卡次数
	public void ReduceLevelLastTimes(int chapter, int section, int times)
	{
		Log.Cly("reducetime:"+times,"");
		// Example: 5 tries left and times = 1 stores 4. No lower bound is applied. The stage
		// record must already be loaded before the value is written back.
		int count = GetLevelLastTimes(chapter, section);
		count-=times;
		_stageClearRecord.SetTimesByCS(chapter,section,count);
	}
	// 增加关卡次数
	public void AddLevelLastTimes(int chapter, int section, int times)
	{
		// Like ReduceLevelLastTimes but adds; the stage record must already be loaded.
		int count = GetLevelLastTimes(chapter, section);
		count+=times;
		_stageClearRecord.SetTimesByCS(chapter,section,count);
	}

	// 获取剩余挑战次数
	public int GetLevelLastTimes(int chapter, int section)
	{
		// 0 is returned until the stage record has been loaded.
		if (_stageClearRecord == null)
		{
			return 0;
		}
		return _stageClearRecord.GetTimesByCS(chapter, section);
	}

	// 记录关卡星级 
	public void SetLevelStar(int chapter, int section,int starCount)
	{
		// Section is clamped into the chapter's 8-entry star list, so section 3 uses index 2. A
		// star count is stored only when it is higher than the saved one, and the cached list, the
		// stage record and the UPDATE_BATTLE_LEVEL_STAR notification are updated together.
		GetChapterStar(chapter, delegate(List<int> list) {
			if (list[Mathf.Clamp(section - 1 ,0 , list.Count - 1)] < starCount)
			{
				list[Mathf.Clamp(section - 1 ,0 , list.Count - 1)] = starCount;
				_stageClearRecord.SetStarByCS(chapter, section, starCount);

				Facade.Instance.SendNotification("UPDATE_BATTLE_LEVEL_STAR", chapter);
			}
		});
	}
	/// <summary>
	/// Holds star callbacks from GetLevelStar that have not been answered yet.
	/// </summary>
	private List<System.Action<int>> levelStarCallback = new List<System.Action<int>>();

	/// <summary>
	/// Callbacks are queued and each is answered with its own call's section value, then removed
	/// from the queue.
	/// </summary>
	public void GetLevelStar(int chapter, int section, System.Action<int> callback)
	{
		// Section 1 reads index 0; values outside the list are clamped to its first or last entry.
		levelStarCallback.Add(callback);
		GetChapterStar(chapter, delegate(List<int> list) {
			levelStarCallback.Remove(callback);
			callback.Invoke(list[Mathf.Clamp(section - 1 ,0 , list.Count - 1)]);
		});
	}

    public void GetChapterStar(int chapter, System.Action<List<int>> callback)
    {
        // Every callback is queued first. While the stage record is still loading, later callers
        // only queue and return, so the server is asked once. The reply stores the record, builds
        // the chapter's 8 star values (sections 1–8), runs all queued callbacks and empties the
        // queue. Once the record exists, callbacks are answered at once from the cache.
        mapStarCallback.Add(callback);
        if (_stageClearRecord == null)
        {
            if (isLoadingMapStar)
            {
                return;
            }
            isLoadingMapStar = true;
            Cmds1.GetMapStarList((param) =>
            {
                isLoadingMapStar = false;
                _stageClearRecord = param;
                if (!starAmountDic.ContainsKey(chapter))
                {
                    List<int> list = new List<int>();
                    for (int index = 0; index < 8; index++)
                    {
                        list.Add(_stageClearRecord.GetStarByCS(chapter, index + 1));
                    }
                    starAmountDic.Add(chapter, list);
                }
                for (int index = 0, count = mapStarCallback.Count; index < count; index++)
                {
                    mapStarCallback[index].Invoke(starAmountDic[chapter]);
                }
                mapStarCallback.Clear();
            }, null);
        }
        else
        {
            if (!starAmountDic.ContainsKey(chapter))
            {
                List<int> list = new List<int>();
                for (int index = 0; index < 8; index++)
                {
                    list.Add(_stageClearRecord.GetStarByCS(chapter, index + 1));
                }
                starAmountDic.Add(chapter, list);
            }
            for (int index = 0, count = mapStarCallback.Count; index < count; index++)
            {
                mapStarCallback[index].Invoke(starAmountDic[chapter]);
            }
            mapStarCallback.Clear();
        }
    }

	public bool IsBagOverflow()
	{
		return role.RoleInfo.MaxBag >= Bag.Count;
	}

	/// <summary>
	/// Team layouts by team key, each a list of slots. Keys 1–5 come from local storage; key 2 is
	/// the arena list and key 4 comes from FengFieldData.
	/// </summary>
	private Dictionary<int, List<BattleConfig>> battleDic;

	/// <summary>
	/// Cache of stage info keyed "chapter_section", for example "3_5". It is loaded from local
	/// storage on first use.
	/// </summary>
	private Dictionary<string, ZhenConfig> stageInfoDic;

	/// <summary>
	/// Set when a stage info is fetched from the server; SaveStageInfo writes to storage only if it
	/// is set.
	/// </summary>
	private bool StageInfoChange = false;

	public void SaveStageInfo()
	{
		if (StageInfoChange)
		{
			DataReader.SaveStageInfoDic(stageInfoDic);
		}
	}
	/// <summary>
	/// A null callback returns at once, because the result would have nowhere to go. On first use
	/// the cache is read from local storage. A hit is answered from the cache. A miss asks the
	/// server, adds the result unless another request stored the key first, calls back and saves
	/// the whole dictionary.
	/// </summary>
	public void GetStageInfo(int chapter, int section, System.Action<ZhenConfig> callback)
	{
		if (callback == null)
		{
			return;
		}
		string key = chapter + "_" + section;
		if (stageInfoDic != null)
		{
			if (stageInfoDic.ContainsKey(key))
			{
				callback(stageInfoDic[key]);
			}
			else
			{
				Cmds1.GetStageInfo(chapter, section, delegate(ZhenConfig param) {
					StageInfoChange = true;
					if (!stageInfoDic.ContainsKey(key))
					{
						stageInfoDic.Add(key, param);
					}
					callback(param);
					DataReader.SaveStageInfoDic(stageInfoDic);
				}, null);
			}
		}
		else
		{
			DataReader.ReadStageInfoDic(delegate(Dictionary<string, ZhenConfig> data) {
				stageInfoDic = data;
				if (stageInfoDic.ContainsKey(key))
				{
					callback(stageInfoDic[key]);
				}
				else
				{
					Cmds1.GetStageInfo(chapter, section, delegate(ZhenConfig param) {
						StageInfoChange = true;
						if (!stageInfoDic.ContainsKey(key))
						{
							stageInfoDic.Add(key, param);
						}
						callback(param);
						DataReader.SaveStageInfoDic(stageInfoDic);
					}, null);
				}
				
			});
		}
	}

	public void reduceLimitDupTime()
	{
		// Finds the group whose first entry has the current enemy's ZhenType, and lowers LastNum
		// on every entry of it by one, never below 0.
		litmitDupList.Find (aa => aa [0].ZhenType == DataSource.CurrentEnemyZhen.ZhenType).ForEach (c => {
			c.LastNum= c.LastNum>0?c.LastNum-1:0;
		});
	}

	public void reducePataDupTime(int stage)
	{
		// Lowers the remaining count of the tower stage with the given Stage number by one.
		NewPataDupView.pataAllData.Find (aa => aa.Stage == stage).LastNum--;
	}

	//获取基础卡牌
	public CardsConfig GetHeroBaseConfigByID(string heroId)
	{
		// Null or empty ids return null without a lookup.
		if (string.IsNullOrEmpty(heroId))
		{
			return null;
		}
		if (DataReader.heroBaseConfigIDDic.ContainsKey(heroId))
		{
			return DataReader.heroBaseConfigIDDic[heroId];
		}
		return null;
	}

	public CardsConfig GetHeroBaseConfigByName(string name)
	{
		if (string.IsNullOrEmpty(name))
		{
			return null;
		}
		CardsConfig data = null;
		if (DataReader.heroBaseConfigNameDic.ContainsKey(name))
		{
			data = DataReader.heroBaseConfigNameDic[name];
		}
		return data;
	}

	/// <summary>
	/// 指定指定品阶的配置
	/// </summary>
	/// <returns>The hero base config by name.</returns>
	/// <param name="name">Name.</param>
	/// <param name="quality">Quality.</param>
	public HeroConfig GetHeroBaseConfigByName(string name, int quality)
	{
		// Builds a card of the named base config at the requested quality. It goes through the
		// simple form so the stats are computed for that quality. Returns null if the name is
		// unknown.
		HeroConfig data = null;
		CardsConfig config = GetHeroBaseConfigByName (name);
		if (config != null) {
			HeroSimpleConfig simple = config.CardsToSimple ();
			simple.Quality = quality;
			data = simple.GetHeroConfigFromSimple ();
		}
		return data;
	}

	/// <summary>
	/// Takes a card name and appends "碎片" to form the fragment key; GetFragmentConfigByFragmentName
	/// takes the full fragment name instead.
	/// </summary>
	public FragmentConfig GetFragmentConfigByName(string name)
	{
		FragmentConfig data = null;
		if (DataReader.fragmentConfigNameDic.ContainsKey(name + "碎片"))
		{
			data = DataReader.fragmentConfigNameDic[name + "碎片"] ;
		}
		return data;
	}
	public FragmentConfig GetFragmentConfigByFragmentName(string name)
	{
		FragmentConfig data = null;
		if (DataReader.fragmentConfigNameDic.ContainsKey(name))
		{
			data = DataReader.fragmentConfigNameDic[name] ;
		}
		return data;
	}

	public ZhuLingStoneConfig GetZhuLingConfig(string name)
	{
		ZhuLingStoneConfig data = null;
		if (DataReader.zhuLingConfigNameDic.ContainsKey(name))
		{
			data = DataReader.zhuLingConfigNameDic[name];
		}
		return data;
	}
	
	public ZhuLingStoneUpgradeConfig GetZhuLingUpgradeConfig(int level)
	{
		// Upgrade entries are matched by _id equal to the level written as text; null when there
		// is none.
		return DataReader.zhuLingUpgradeConfigList.FirstOrDefault(o => o._id == level.ToString());
	}
	
	/// <summary>
	/// Entries are separated by ";" or "；", and each entry by ASCII or full-width parentheses into
	/// name and value. Example: "金币(100);元宝(5)" sets Coin = 100 and Diamond = 5, and because there
	/// are two entries RewardType ends as Multi. An empty string returns an empty result.
	/// </summary>
	public RewardForShow GetRewardFromString(string rewardSt)
	{
		RewardForShow result = new RewardForShow();
		if (string.IsNullOrEmpty(rewardSt))
		{
			return result;
		}
		string[] rewardSts = rewardSt.Split(new string[] { ";", "；" }, System.StringSplitOptions.RemoveEmptyEntries);
		for (int index = 0, count = rewardSts.Length; index < count; index++)
		{
			string reward = rewardSts[index];
			string[] val = reward.Split(new string[] { "（", "）", "(", ")" }, System.StringSplitOptions.RemoveEmptyEntries);
			switch(val[0])
			{
			case "经验":
				result.Exp = System.Convert.ToInt32(val[1]);
				result.RewardType = RewardType.Exp;

				break;
			case "经验百分比":
				// Percent of the current level's daily experience, rounded up. Example: value 50
				// with EveryDayExp 1000 gives 0.5 × 1000 = 500. This case leaves RewardType
				// unchanged.
				double percent = System.Convert.ToInt32(val[1]) * 0.01;
				int team_level = Instance.role.RoleInfo.Level;
				int level_exp = DataReader.GetRoleLevelConfig(team_level).EveryDayExp;
				int result_exp = System.Convert.ToInt32(System.Math.Ceiling(level_exp * percent));

				result.Exp = result_exp;
				
				break;
			case "金币":
				result.Coin = System.Convert.ToInt32(val[1]);
				result.RewardType = RewardType.Coin;
				break;
			case "天赋点":
				result.SP = System.Convert.ToInt32(val[1]);
				result.RewardType = RewardType.SP;
				break;
			case "元宝":
				result.Diamond = System.Convert.ToInt32(val[1]);
				result.RewardType = RewardType.Diamond;
				break;
			case "体力":
				result.Fatigue = System.Convert.ToInt32(val[1]);
				result.RewardType = RewardType.Fatigue;
				break;
			case "胜点":
				result.WinCount = System.Convert.ToInt32(val[1]);
				result.RewardType = RewardType.WinCount;
				break;
			case "历练币":
				result.LiLian = System.Convert.ToInt32(val[1]);
				result.RewardType = RewardType.LiLian;
				break;
			case "友情点":
				result.Point = System.Convert.ToInt32(val[1]);
				result.RewardType = RewardType.Point;
				break;
			case "卡牌":
				// Value parts are comma-separated: name, a second part that is not read, quality,
				// and an optional fourth part. The key is "name,quality". Without a fourth part
				// each entry adds 1. With one, that number is added instead, so "name,x,3,20" adds
				// 20 under "name,3".
				string[] vals = val[1].Split(new string[]{"，", ","}, System.StringSplitOptions.RemoveEmptyEntries);
				string cardString = vals[0];
				int quality = System.Convert.ToInt32(vals[2]);
				//要奖励的卡牌  配置名字 + 品阶
				string csig = cardString + "," + quality;
				//是否携带武将当前等级
				if (vals.Length > 3)
				{
					int lv = System.Convert.ToInt32(vals[3]);
					//累加本次同名卡牌数量

					if (result.CardDic.ContainsKey(csig))
					{
						result.CardDic[csig] += lv;
					}
					else
					{
						result.CardDic.Add(csig, lv);
					}
				}
				else
				{
					if (result.CardDic.ContainsKey(csig))
					{
						result.CardDic[csig] ++;
					}
					else{
						result.CardDic.Add(csig, 1);
					}
				}
				result.RewardType = RewardType.CardDic;
				break;
			case "碎片":
				string[] vals1 = val[1].Split(new string[]{"，", ","}, System.StringSplitOptions.RemoveEmptyEntries);

				// The last two characters are cut from the fragment name for the key. Example:
				// "X碎片,5" adds 5 under "X".
				string dec = vals1[0].Substring(0, vals1[0].Length - 2);

				int num = System.Convert.ToInt32(vals1[1]);
				if (result.FragDic.ContainsKey(dec))
				{
					result.FragDic[dec] += num;
				}
				else{
					result.FragDic.Add(dec, num);
				}
				result.RewardType = RewardType.FragDic;
				break;
			case "天赋点包":
				break;
			case "灵石":
				string[] vals2 = val[1].Split(new string[]{"，", ","}, System.StringSplitOptions.RemoveEmptyEntries);
				string des = vals2[0];
				int stoneCount = System.Convert.ToInt32(vals2[1]);
				
				if (result.ZhuLingStoneList.ContainsKey(des))
				{
					result.ZhuLingStoneList[des] += stoneCount;
				}
				else
				{
					result.ZhuLingStoneList.Add(des, stoneCount);
				}
				result.RewardType = RewardType.ZhuLingStone;
				break;
			// Only the part whose name matches the first card in the role bag is parsed. Its
			// entries are added to this result.
			case "初始卡牌":
				string default_card = role.Bag[0].Name;
				string[] valc = val[1].Split('|');
				foreach(var charvalp in valc)
				{
					var remote = charvalp.Split(':');
					if (remote[0] == default_card)
					{
						// Appending the matching entries and resetting count lets this same loop
						// go on to parse them after the current entry. The larger array also
						// counts toward the Multi check at the end.
						rewardSts = rewardSts.Concat(remote[1].Split(new string[] { ";", "；" }, System.StringSplitOptions.RemoveEmptyEntries)).ToArray();
						count = rewardSts.Length;
					}
				}
				break;
			case "装备":
				string[] vals3 = val[1].Split(new string[]{"，", ","}, System.StringSplitOptions.RemoveEmptyEntries);
				int num3 = System.Convert.ToInt32(vals3[1]);
				// Equipment and equipment fragments are counted only when the equipment name is
				// known; unknown names are dropped without setting a type.
				if(DataReader.equipmentNameDic.ContainsKey(vals3[0])){
					if (result.EquipDic.ContainsKey(vals3[0]))
					{
						result.EquipDic[vals3[0]] += num3;
					}else{
						result.EquipDic.Add(vals3[0], num3);
					}
					result.RewardType = RewardType.Equip;
				}
				break;
			case "装备碎片":
				string[] vals4 = val[1].Split(new string[]{"，", ","}, System.StringSplitOptions.RemoveEmptyEntries);
				int num4 = System.Convert.ToInt32(vals4[1]);
				if(DataReader.equipmentNameDic.ContainsKey(vals4[0]))
				{
					if (result.EquipFragDic.ContainsKey(vals4[0]))
					{
						result.EquipFragDic[vals4[0]] += num4;
					}else{
						result.EquipFragDic.Add(vals4[0], num4);
					}
					result.RewardType = RewardType.EquipFrag;
				}
				break;
			case "等级":
				result.Level = System.Convert.ToInt32(val[1]);
				result.RewardType = RewardType.Level;
				break;
			case "领导力":
				result.Leadership = System.Convert.ToInt32(val[1]);
				result.RewardType = RewardType.Leadership;
				break;

			case "角色升级需要经验":
				result.LvExp = System.Convert.ToInt32(val[1]);
				result.RewardType = RewardType.LvExp;
				break;
			default:
				Debug.LogError("奖励字段 出现未处理类型："+val[0]);
				break;
			}
		}
		if (rewardSts.Length > 1)
		{
			result.RewardType = RewardType.Multi;
		}
		return result;
	}

	public int GetBagRemainNum()
	{
		// Free bag space; negative when the bag holds more cards than MaxBag.
		int num = mRole.RoleInfo.MaxBag - Bag.Count;
		return num;
	}

	public int GetLevelUpExp(int level, int quality)
	{
		if (DataReader.levelDataConfig == null)
		{
			return 1000;
		}
		// Level and quality are 1-based and clamped into the table. Example: level 0 reads row 0,
		// and quality 9 with 5 entries reads the last entry. When the table is not loaded, 1000 is
		// returned.
		LevelDataConfig data = DataReader.levelDataConfig[Mathf.Clamp(level - 1, 0, DataReader.levelDataConfig.Count - 1)];
		return data.LevelUpExp[Mathf.Clamp(quality - 1, 0, data.LevelUpExp.Count - 1)];
	}

	public int GetSacrificeExp(int level, int quality)
	{
		if (DataReader.levelDataConfig == null)
		{
			return 100;
		}
		// Uses the same clamped lookup as GetLevelUpExp, over SacrificeExp; returns 100 when the
		// table is not loaded.
		LevelDataConfig data = DataReader.levelDataConfig[Mathf.Clamp(level - 1, 0, DataReader.levelDataConfig.Count - 1)];
		return data.SacrificeExp[Mathf.Clamp(quality - 1, 0, data.SacrificeExp.Count - 1)];
	}

	public List<BattleConfig> GetBattleConfig(int key)
	{
		// Key 2 always returns the arena slots and key 4 is rebuilt from field data on each call.
		// Other keys come from the saved layouts, or are null when they are missing.
		if (key == 2)
		{
			return GetArenaBattleConfig();
		}
		if (key == 4)
		{
			battleDic[4] = FengFieldData.Instance.GetFieldBattleConfig();
			return battleDic[4];
		}
		if (battleDic != null && battleDic.ContainsKey(key))
		{
			return battleDic[key];
		}
		return null;
	}

	private bool isLoadingMapStar;
	
	/// <summary>
	/// Callbacks waiting for GetChapterStar, answered and cleared together.
	/// </summary>
	private List<System.Action<List<int>>> mapStarCallback = new List<System.Action<List<int>>>();

	/// <summary>
	/// Does nothing when the bag is empty. A new user, or a missing per-user file, starts with
	/// blank layouts. Otherwise the saved layouts are read, and each saved heroID and subHeroID in
	/// teams 1, 3, 4 and 5 is linked to the bag card with that id and marked OnZhen with the team
	/// key. Team 2 is replaced by the arena slots.
	/// </summary>
	private void GetBattleConfig()
	{
		if (Bag.Count <= 0)
		{
			return;
		}
		if (teamCardList == null)
		{
			teamCardList = new List<HeroConfig>();
		}
		teamCardList.Clear();
		Log.Wsy("[GetBattleConfig] Bag Count:" + Bag.Count);
		string path = Config.GetDataPath("BattleConfig_" + user.name + ".txt");
		byte[] data;
		if (newUser || !ResManager.Instance.ReadFromLocal(out data, path))
		{
			FirstSetBattleConfig();
		}
		else
		{
			string log = "BattleConfig";
			battleDic = ConvertHelper1.DeserializeFromBytes<Dictionary<int, List<BattleConfig>>>(data);
			// If the stored bytes do not give a dictionary, blank layouts are created and the
			// linking below runs over them.
			if (battleDic == null)
			{
				FirstSetBattleConfig();
			}
			for (int j = 1; j < 6; j++)
			{
				if (j == 2)
				{
					battleDic[j] = GetArenaBattleConfig();
				}
				else
				{
					for (int i = 0; i < 5; i++)
					{
						BattleConfig tBattle = battleDic[j][i];
						log = log + "\n" + string.Format("[{0}-{1}]id={2}, {3}", j, i, tBattle.seat, tBattle.heroID);
						tBattle.hero = Bag.FirstOrDefault(o => o._id == tBattle.heroID);
						if (tBattle.hero != null)
						{
							tBattle.hero.OnZhen = j;
						}
						tBattle.subHero = Bag.FirstOrDefault(o => o._id == tBattle.subHeroID);
						if (tBattle.subHero != null)
						{
							tBattle.subHero.OnZhen = j;
						}
					}
				}
			}
			Log.Wsy(log);
		}
	}

	private void FirstSetBattleConfig()
	{
		// Creates teams 1–5 with five empty slots each, the shape that the load and save loops
		// expect.
		battleDic = new Dictionary<int, List<BattleConfig>>();
		for (int i = 1; i < 6; i++)
		{
			List<BattleConfig> bc = new List<BattleConfig>();
			for (int j = 0; j < 5; j++)
			{
				BattleConfig bat = new BattleConfig();
				bc.Add(bat);
			}
			battleDic.Add(i, bc);
		}
	}

	/// <summary>
	/// Code that edits a team layout must set this, or SaveBattleConfig writes nothing.
	/// </summary>
	public bool BattleConfigChange = false;

	public void SaveBattleConfig()
	{
		// The flag is cleared before writing, so a further save without new changes is skipped.
		if (battleDic == null || !Instance.BattleConfigChange)
		{
			return;
		}
		BattleConfigChange = false;
		string path = Config.GetDataPath("BattleConfig_" + user.name + ".txt");
		teamCardList.Clear();
		for (int roomId = 1; roomId < 6; roomId++)
		{
			List<BattleConfig> bConfig = battleDic[roomId];
			if (bConfig == null)
			{
				continue;
			}
			for (int index = 0, co = bConfig.Count; index < co; index++)
			{
				BattleConfig bat = bConfig[index];
				if (bat.hero != null)
				{
					bat.hero.OnZhen = roomId;
					teamCardList.Add(bat.hero);
				}
				if (bat.subHero != null)
				{
					bat.subHero.OnZhen = roomId;
					teamCardList.Add(bat.subHero);
				}
				// Card links are turned into id strings (empty for an empty slot) so the file
				// stores ids and can be linked again on load. teamCardList is rebuilt with OnZhen
				// stamped on every placed card.
				bat.heroID = bat.hero != null ? bat.hero._id : string.Empty;
				bat.subHeroID = bat.subHero != null ? bat.subHero._id : string.Empty;
			}
		}
		ResManager.Instance.SaveToLocal(ConvertHelper1.SerializeToBytes(battleDic), path);
	}

	public void BagDataChange()
	{
		// Run after the bag's card instances are replaced: every slot is pointed again at the bag
		// card with the same id. A card no longer in the bag leaves its slot empty, and
		// teamCardList is rebuilt from what remains.
		if (battleDic == null)
		{
			return;
		}
		teamCardList.Clear();
		for (int roomId = 1; roomId < 6; roomId++)
		{
			List<BattleConfig> bConfig = battleDic[roomId];
			if (bConfig == null)
			{
				continue;
			}
			for (int index = 0, co = bConfig.Count; index < co; index++)
			{
				BattleConfig tBattle = bConfig[index];
				if (tBattle.hero != null)
				{
					tBattle.hero = Bag.FirstOrDefault(o => o._id == tBattle.hero._id);
				}
				if (tBattle.subHero != null)
				{
					tBattle.subHero = Bag.FirstOrDefault(o => o._id == tBattle.subHero._id);
				}
				if (tBattle.hero != null)
				{
					teamCardList.Add(tBattle.hero);
				}
				if (tBattle.subHero != null)
				{
					teamCardList.Add(tBattle.subHero);
				}
			}
		}
	}

	private List<HeroConfig> teamCardList;

	/// <summary>
	/// Created on first request so callers always get a list.
	/// </summary>
	public List<HeroConfig> GetTeamCard()
	{
		if (teamCardList == null)
		{
			teamCardList = new List<HeroConfig>();
		}
		return teamCardList;
	}

	public RoleGetCardRecordConfig roleGetCardRecordConfig;

	/// <summary>
	/// -1 when the card is not in the bag or the bag is not built yet.
	/// </summary>
	public int GetBagIndex(HeroConfig item)
	{
		if (Bag != null)
		{
			return Bag.IndexOf(item);
		}
		return -1;
	}

	/// <summary>
	/// -1 when no role is set or the fragment is not in its list.
	/// </summary>
	public int GetDebrisIndex(FragmentSimpleConfig item)
	{
		if (mRole != null)
		{
			return mRole.Fragments.IndexOf(item);
		}
		return -1;
	}

	// Conver job index to job name
	public string GetGuildJoName(SociatyMemberJob value)
	{
		// Maps each guild position to its display label; any other value gives an empty string.
		switch (value)
		{
		case SociatyMemberJob.Chairman:
			return "会长";
		case SociatyMemberJob.Vice_Chairman:
			return "副会长";
		case SociatyMemberJob.Eliter:
			return "精英";
		case SociatyMemberJob.Members:
			return "团员";
		case SociatyMemberJob.Normal:
			return "普通成员";
		default:
			return string.Empty;
		}
	}

	#region 拿取奖励仍然显示 消灭红点
	public List<StrongEnimyCreateConfig> bossList;
	#endregion

	public Role AidRole;

	public RoleChargeRecordConfig roleChargeRecordConfig;

	public RoleDailyLoginRewRecordConfig roleDailyLoginRewRecordConfig;

	public List<int> RewardChapterList;

	#region 天赋数据修改为天赋等级
	/// <summary>
	/// Adds up the effects of talent levels 1 to TalentLevel, looked up by the level as text.
	/// Example: level 3 sums the entries "1", "2" and "3". Zero or a negative level returns an
	/// empty effect.
	/// </summary>
	public AddEffectConfig GetTalentsAllAddEffect(int TalentLevel)
	{
		AddEffectConfig effect = new AddEffectConfig();
		
		for (int i = 1; i <= TalentLevel; i++)
		{
			TalentConfig tconfig = DataReader.talentConfigDic[i.ToString()];
			if (tconfig != null)
			{
				effect += tconfig.GetAddEffect();
			}
		}
		
		return effect;
	}
	#endregion
}
