/*
 * Fetches startup data from the server one batch at a time through a singleton queue of loader
 * delegates. Init fills the queue with fixed loaders, plus one for each feature key present in
 * role.LimitDic, and registers checkGetData on a tenth-of-a-second timer. On each tick when no
 * exchange is pending, the first loader runs and is dequeued; once the queue is empty the timer is
 * removed. CheckSystemOpen can queue more loaders later and restarts the timer if it had stopped.
 * Most loaders check a cached value first and request only if it is missing, storing replies on
 * UIDataManager, mediators or static view fields.
 */
using System;
using System.Collections.Generic;
namespace AssemblyCSharp
{
	public class PreLoadData
	{
        /// <summary>
        /// Signature shared by every queued loader; each one starts its own asynchronous requests
        /// and returns at once.
        /// </summary>
        public delegate void LoadFun();
        private

        PreLoadData()
		{
            loadDics = new List<LoadFun>();
		}

		public static readonly PreLoadData Instance = new PreLoadData();

		public void Clear()
		{
		}
        /// <summary>
        /// Pending loaders in run order; index 0 runs next.
        /// </summary>
        private List<LoadFun> loadDics;

        /// <summary>
        /// True only after checkGetData has removed the timer. CheckSystemOpen reads it so the
        /// callback is never registered twice.
        /// </summary>
        private bool RemoveTimer = false;
        /// <summary>
        /// Expects UIDataManager.Instance.role and its LimitDic to be set already. The four
        /// conditional loaders depend only on the key being present, not on its value.
        /// </summary>
        public void Init()
        {
            loadDics.Add(GetRoleGetCardRec);
            loadDics.Add(GetRoleDailyRewRec);
			loadDics.Add(GetActivityList);
			loadDics.Add(GetSevenActiveList);
			loadDics.Add(GetCardCollection);
			loadDics.Add(GetRoleStarRewRec);
            loadDics.Add(GetShopItemDiamondList);

            if (UIDataManager.Instance.role.LimitDic.ContainsKey(LimitIdEum.Jjc))
            {
                loadDics.Add(GetChangleList);
            }
            if (UIDataManager.Instance.role.LimitDic.ContainsKey(LimitIdEum.Floor))
            {
                loadDics.Add(GetPataStageInfoList);
            }
            if (UIDataManager.Instance.role.LimitDic.ContainsKey(LimitIdEum.LimitStage))
            {
                loadDics.Add(GetLimitDupList);
            }
            if (UIDataManager.Instance.role.LimitDic.ContainsKey(LimitIdEum.Helper))
            {
                loadDics.Add(GetHelperList);
            }

            TimerMgr.Instance.AddCallBack(checkGetData, TimerMgr.RepeatType.OneTenthSecond);
        }

        private void checkGetData()
        {
            // Runs a loader only when the exchange queue count is zero, so one loader's requests
            // are not sent on top of another's.
            if (ExchangeBase.exchangeQueueConut() == 0)
            {
                if (loadDics.Count > 0)
                {
                    LoadFun fun = loadDics[0];
                    fun();
                    // Dequeues after running. Because fun is entry 0, Remove takes that same
                    // entry.
                    removeFun(fun);
                }
                else
                {
                    TimerMgr.Instance.RemoveCallBack(checkGetData, TimerMgr.RepeatType.OneTenthSecond);
                    RemoveTimer = true;
                }
            }
        }


        /// <summary>
        /// 关卡开起
        /// </summary>
        public void CheckSystemOpen()
        {
            // Tracks whether anything was queued, so the timer restarts only when there is work
            // for it.
            bool add = false;
            // Unlike Init, each feature is queued only when its LimitDic value is exactly 1.
            if (UIDataManager.Instance.role.LimitDic.ContainsKey(LimitIdEum.Jjc) && UIDataManager.Instance.role.LimitDic[LimitIdEum.Jjc] == 1)
            {
                loadDics.Add(GetChangleList);
                add = true;
            }
            if (UIDataManager.Instance.role.LimitDic.ContainsKey(LimitIdEum.Floor) && UIDataManager.Instance.role.LimitDic[LimitIdEum.Floor] == 1)
            {
                loadDics.Add(GetPataStageInfoList);
                add = true;
            }
            if (UIDataManager.Instance.role.LimitDic.ContainsKey(LimitIdEum.LimitStage) && UIDataManager.Instance.role.LimitDic[LimitIdEum.LimitStage] == 1)
            {
                loadDics.Add(GetLimitDupList);
                add = true;
            }
            if (UIDataManager.Instance.role.LimitDic.ContainsKey(LimitIdEum.Helper) && UIDataManager.Instance.role.LimitDic[LimitIdEum.Helper] == 1)
            {
                loadDics.Add(GetHelperList);
                add = true;
            }

            // If the timer is still running, the new loaders are picked up by its ticks and no
            // restart is needed.
            if (RemoveTimer && add)
            {
                RemoveTimer = false;
                TimerMgr.Instance.AddCallBack(checkGetData, TimerMgr.RepeatType.OneTenthSecond);
            }
        }

        private void GetRoleGetCardRec()
		{
            // This null check covers only the record request; GetShowCard is requested on every
            // run.
            if(UIDataManager.Instance.roleGetCardRecordConfig == null)
			Cmds1.GetRoleGetCardRec(data => {
				UIDataManager.Instance.roleGetCardRecordConfig = data;
			});
            Cmds1.GetShowCard(param => {
                UIDataManager.Instance.ShowCardConfig = param;
            });

			Log.Cly("获取卡牌信息");
		}

		private void GetRoleDailyRewRec()
		{
            if (UIDataManager.Instance.roleDailyLoginRewRecordConfig == null)
			Cmds1.GetRoleDailyRewRec(data => {
				UIDataManager.Instance.roleDailyLoginRewRecordConfig = data;
			}	);
		}

		private void GetActivityList()
		{
            if(NewActivityMediator.Instance.activtyList == null)
			Cmds1.GetActivityList(list => {
				NewActivityMediator.Instance.activtyList = list;

				// Newest OpenTime first; equal OpenTimes fall back to ascending _id. For example,
				// times 5 and 3 put 5 first, and ids 2 and 7 with equal times put 2 first.
				NewActivityMediator.Instance.activtyList.Sort((a1, a2) => {
					int result = -a1.OpenTime.CompareTo(a2.OpenTime);
					if(result == 0)
					{
						return a1._id.CompareTo(a2._id);
					}
					return result;
				});
			});
		}

		private void GetSevenActiveList()
		{
			if(NewActivityMediator.Instance.sevenActivityList == null)
			Cmds1.GetSevenActiveList(lists => {
				NewActivityMediator.Instance.sevenActivityList = lists;
			});
		}

		private void GetCardCollection()
		{
			// Requests only while the dictionary is empty. Cards are keyed by Name and a repeated
			// name keeps the first entry.
			if(UIDataManager.Instance.cardCollectConfig.Count == 0)
			Cmds1.GetCardCollection(data => {
				foreach(CardItemConfig conf in data.Cards)
				{
					if(!UIDataManager.Instance.cardCollectConfig.ContainsKey(conf.Name))
					{
						UIDataManager.Instance.cardCollectConfig.Add(conf.Name, conf);
					}
				}
			});
		}

		private void GetRoleStarRewRec()
		{
			if(UIDataManager.Instance.RewardChapterList == null)
			Cmds1.GetRoleStarRewRec(data => {
				if(data == null)
				{
					// A null reply becomes an empty list, so RewardChapterList is no longer null
					// and the request is not repeated.
					data = new List<int>();
				}
				UIDataManager.Instance.RewardChapterList = data;
			});
		}

		/// <summary>
		/// Each of these three rank loaders fills its view's static jjcRoleAndRank once for its
		/// ListTypes value.
		/// </summary>
		private void GetPvPTop10Fighting()
		{
			if(FightRankView.jjcRoleAndRank == null)
            Cmds1.GetPvPTop10(ListTypes.Fighting, data => {
				FightRankView.jjcRoleAndRank = data;
			});
		}

		private void GetPvPTop10JinjiRank()
		{
			if(ArenaRankView.jjcRoleAndRank == null)
			Cmds1.GetPvPTop10(ListTypes.jjcRank, data => {
				ArenaRankView.jjcRoleAndRank = data;
			});
		}

		private void GetPvPTop10LevelRank(){
			if(LevelRankView.jjcRoleAndRank == null)
			Cmds1.GetPvPTop10(ListTypes.Level, data => {
				LevelRankView.jjcRoleAndRank = data;
			});
		}
		private void GetShopItemDiamondList()
		{
            // Four shop types, each fetched only if its own cache is missing. The full reply and
            // that type's entry from ShopItemList are both stored.
            if (UIDataManager.Instance.ShopItemListConfig == null )
            {
				Cmds1.GetShopItemList(ShopItemType.DiamondNum, param => {
					UIDataManager.Instance.ShopItemListConfig = param;
					UIDataManager.Instance.NewShopItemConfigDictionary = param.ShopItemList[ShopItemType.DiamondNum];
				});
			}
			if (UIDataManager.Instance.FriendnShopItemConfigDictionary == null)
			{
				Cmds1.GetShopItemList(ShopItemType.PointNum, param => {
					UIDataManager.Instance.FriendShopItemListConfig = param;
					UIDataManager.Instance.FriendnShopItemConfigDictionary = param.ShopItemList[ShopItemType.PointNum];
				});
			}
			if (UIDataManager.Instance.LilianShopItemConfigDictionary == null)
			{
				Cmds1.GetShopItemList(ShopItemType.LilianNum, param => {
					UIDataManager.Instance.LilianShopItemListConfig = param;
					UIDataManager.Instance.LilianShopItemConfigDictionary = param.ShopItemList[ShopItemType.LilianNum];
				});
			}
            if (UIDataManager.Instance.WinShopItemConfigDictionary == null)
            {
                Cmds1.GetShopItemList(ShopItemType.WinNum, param =>
                {
                    UIDataManager.Instance.WinShopItemListConfig = param;
                    UIDataManager.Instance.WinShopItemConfigDictionary = param.ShopItemList[ShopItemType.WinNum];
                });
            }

        }
        private void GetChangleList()
		{
			if(!BattleMediator.Instance.hasRespvpList)
			{
				// The flag is set before the request goes out, so a second run cannot send another
				// request while the reply is still pending.
				BattleMediator.Instance.hasRespvpList = true;
				Cmds1.GetPvPRivalList(data => {
					ChallengeMediator.Instance.PvPRivalDic = data;
					// Records the server time known when the rival list arrives.
					ChallengeMediator.Instance.dataServerTime = new DateTime(UIDataManager.Instance.serverTicks);
				});
			}
		}
		private void GetPataStageInfoList()
		{
			if(NewPataDupView.pataAllData == null)
			{
				// Once the stage list is read, each entry's LastNum is filled from
				// stageClearRecord.GetTimesByCS(Chapter, Stage). The map star list is fetched
				// first if no record is cached.
				DataReader.ReadPataStageInfoList(list =>
				{
                    NewPataDupView.pataAllData = list;
					if(UIDataManager.Instance.stageClearRecord == null)
					{
						Cmds1.GetMapStarList(param => {
							UIDataManager.Instance.stageClearRecord = param;
                            for (int i = 0, max = NewPataDupView.pataAllData.Count; i < max; i++)
                            {
                                ZhenConfig zcf = NewPataDupView.pataAllData[i];
                                zcf.LastNum = UIDataManager.Instance.stageClearRecord.GetTimesByCS(zcf.Chapter, zcf.Stage);
                            }
						});
					}
					else
					{
                        for (int i = 0, max = NewPataDupView.pataAllData.Count; i < max; i++)
                        {
                            ZhenConfig zcf = NewPataDupView.pataAllData[i];
                            zcf.LastNum = UIDataManager.Instance.stageClearRecord.GetTimesByCS(zcf.Chapter, zcf.Stage);
                        }
					}
				});
			}
		}
		private void GetLimitDupList()
		{
			if(UIDataManager.Instance.litmitDupList == null)
			{
				DataReader.ReadActivityStageInfoList(list =>
				{
                    // A null list leaves litmitDupList null, so a later run tries again.
                    if (list == null)
                    {
                        return;
                    }
					if(UIDataManager.Instance.stageClearRecord == null)
					{
						// The grouping below runs before this reply arrives. The groups hold the
						// same ZhenConfig objects, so LastNum appears in them once the reply fills
						// it in.
						Cmds1.GetMapStarList(param => {
							UIDataManager.Instance.stageClearRecord = param;
                            for (int i = 0, max = list.Count; i < max; i++)
                            {
                                ZhenConfig zcf = list[i];
                                zcf.LastNum = UIDataManager.Instance.stageClearRecord.GetTimesByCS(zcf.Chapter, zcf.Stage);
                            }
						});
					}
					else
					{
                        for (int i = 0, max = list.Count; i < max; i++)
                        {
                            ZhenConfig zcf = list[i];
                            zcf.LastNum = UIDataManager.Instance.stageClearRecord.GetTimesByCS(zcf.Chapter, zcf.Stage);
                        }
					}
					// activityDupList keeps the full list. litmitDupList holds three groups:
					// chapter 150, chapter 151, and the current rotation.
					UIDataManager.Instance.activityDupList = list;
					List<List<ZhenConfig>> lstMapLst = new List<List<ZhenConfig>>();
					List<ZhenConfig> lstMapsp = list.FindAll(aa => aa.Chapter == 150);
					List<ZhenConfig> lstMapAdmin = list.FindAll(aa => aa.Chapter == 151);
					// Server time is estimated by shifting current UTC ticks by the stored
					// serverTicks minus localTicks.
					DateTime serverTime = new DateTime(DateTime.UtcNow.Ticks - UIDataManager.Instance.localTicks + UIDataManager.Instance.serverTicks);
					// Day of month selects the rotation letter: days 1–7 give "a", 8–14 "b", 15–21
					// "c", and 22 or later "d". Day 16, for example, keeps entries whose Cyclest
					// contains "c".
					List<ZhenConfig> lstMap = list.FindAll(aa => aa.Cyclest.Contains(serverTime.Day <= 7 ? "a" : (serverTime.Day > 7 && serverTime.Day <= 14 ? "b" : (serverTime.Day > 14 && serverTime.Day <= 21 ? "c" : "d"))));
					lstMapLst.Add(lstMapsp);
					lstMapLst.Add(lstMapAdmin);
					lstMapLst.Add(lstMap);
					UIDataManager.Instance.litmitDupList = lstMapLst;
				});
			}
		}

        /// <summary>
        /// Helpers the list.
        /// </summary>
		private void GetHelperList()
		{
			if(AidSelectView.helperDic == null)
			{
				Cmds1.GetHelperList(data => {
                    AidSelectView.helperDic = data;
				});
			}
		}
		/// <summary>
		/// Requests stage info for the currently selected chapter and section, with a callback that
		/// ignores the result.
		/// </summary>
		public void GetStageInfo()
		{
			UIDataManager.Instance.GetStageInfo(UIDataManager.Instance.chapterSelected, UIDataManager.Instance.sectionSelected, param => {
			});
		}

        private void removeFun(LoadFun parame)
        {
            if (loadDics.Contains(parame))
            {
                loadDics.Remove(parame);
            }
        }

	}
}
