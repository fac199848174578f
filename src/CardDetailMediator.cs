/*
 * Drives the card detail screen: it receives a hero or a fragment through notifications, resolves
 * the hero data and its quality-level data, and pushes them into a CardDetailView whose button
 * clicks come back through OnClickBtn. Skill upgrades take effect locally at once, raising the
 * level and deducting coin, and are only counted in skillAddLevel. CheckSkillUpgrade then sends
 * the whole count in one request when the screen closes or the shown card changes. Other buttons
 * either send notifications that open follow-up screens or call Cmds1 requests whose callbacks
 * update local data and the view.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using PureMVC.Interfaces;
using UnityEngine;
using Spine;

	public class CardDetailMediator : BaseMediator
	{
		public new const string MEDIATOR_NAME = "CardDetailMediator";

		/// <summary>
		/// Set by the constructor, so it holds the most recently constructed mediator.
		/// </summary>
		public static CardDetailMediator Instance;
		private CardDetailView view;

		public CardDetailView.Tab currTab;

		private FragmentConfig debrisVO;
		public HeroConfig cardVO;
		private CardsQualityDataConfig levelData;
		/// <summary>
		/// Position of cardVO in UIDataManager.Instance.Bag, refreshed in Update and used by the
		/// left/right buttons to step through the bag.
		/// </summary>
		private int cardIndex;
		//记录卡牌界面升级的次数,离开界面的时候通知协议服务升级卡牌
		private int skillAddLevel = 0;

		public CardDetailMediator()
			: base(MEDIATOR_NAME)
		{
			Instance = this;
			this._uiLayer = UIManager.Layer.Second;
		}

		/// <summary>
		/// The names returned here are the ones this mediator is registered for; HandleNotification
		/// has cases for further names as well.
		/// </summary>
		public override IList<string> ListNotificationInterests()
		{
			return new List<string>()
			{
				"OPEN_DEBRIS_DETAIL"
			};
		}

		public override void HandleNotification(INotification notification)
		{
			switch (notification.Name)
			{
				case "OPEN_CARD_DETAIL":
					this.cardVO = notification.Body as HeroConfig;
					this.levelData = this.cardVO.LvData;
					OpenView();
					break;
				// A fragment has no hero of its own, so a HeroConfig is built from the base card
				// config named by the fragment. Its level data is picked by the fragment's quality
				// and written back into cardVO.LvData so the view reads the matching quality.
				case "OPEN_DEBRIS_DETAIL":
					this.debrisVO = notification.Body as FragmentConfig;
					CardsConfig cardsVO = UIDataManager.Instance.GetHeroBaseConfigByName(this.debrisVO.CardsName);
					this.cardVO = cardsVO.CardsToSimple().GetHeroConfigFromSimple();
					this.levelData = cardsVO.GetLvDataByQuality(this.debrisVO.Quality);
					this.cardVO.LvData = this.levelData;
					OpenView();
					// view.debrisDetail is written only after OpenView has run.
					this.view.debrisDetail.debrisCount = UIDataManager.Instance.GetFragmentConut(this.debrisVO);
					break;
				case "ADD_STRENGTH_GUILD":
					if (view != null)
						this.addNewGuild();
					break;
				case "ADD_EVOlE_GUILD":
					if (view != null)
						this.addNewGuild();
					break;
			}
		}

		protected override void Init()
		{
			go = UITool.FindUIGameObject("CardDetail", UITool.PanelType.Center);
			baseView = view = new CardDetailView(go);

			base.Init();
		}

		/// <summary>
		/// Called on opening and again by NextCard and UpgradeSkill to redraw the current card. The
		/// arrows hide at the ends of the bag: with 5 cards, index 0 hides the left arrow and index
		/// 4 hides the right one.
		/// </summary>
		protected override void Update()
		{
			this.view.Set(this.cardVO, this.currTab);

            this.view.ShowCollctTips = false;

			this.view.collectBtnIsCollect = cardVO.Locked;
			this.cardIndex = UIDataManager.Instance.GetBagIndex(cardVO);
            this.view.leftBtn.SetActive(this.cardIndex == 0 ? false : true);
            this.view.rightBtn.SetActive(this.cardIndex == (UIDataManager.Instance.Bag.Count - 1) ? false : true);

        }

        /// <summary>
        /// Any skill levels raised while the screen was open are sent to the server after the view
        /// closes.
        /// </summary>
        protected override void Close()
		{
			base.Close();
			CheckSkillUpgrade();
		}

		/// <summary>
		/// Sends all locally applied skill levels for cardVO in one HeroSkillUpgrade request. The
		/// coin balance is recorded first, which already includes the local deductions made by
		/// UpgradeSkill. The success callback merges the returned data and logs the coin change.
		/// </summary>
		protected void CheckSkillUpgrade()
		{
			if (this.skillAddLevel > 0)
			{
				StatisticsManager.Instance.remain_Coin = UIDataManager.Instance.role.RoleInfo.Coin;
				StatisticsManager.Instance.CoinType = 51; // 卡牌技能升级
				Cmds1.HeroSkillUpgrade(
					this.cardVO._id,
					this.skillAddLevel,
					(data) =>
					{
						UIDataManager.Instance.AddRewardData(data);
						StatisticsManager.Instance.LogUserCoin();
					},
					null);
				// The counter is cleared right after the request is issued, not in the callback,
				// so the same levels are not sent twice on a later close or card switch.
				this.skillAddLevel = 0;
			}
		}

		protected override void AddEvent()
		{
			view.onClickBtn = OnClickBtn;
			
		}

		void OnClickBtn(String btnName)
		{
			switch (btnName)
			{
				case "Btn_Close":
					this.Close();
					break;
				case "Upgrade":
					// While the guide is active, the button only works at the Strength_Step4 step,
					// and pressing it also removes the guide marker; at any other guide step the
					// click does nothing.
					if (DataSource.newguide)
					{
						if (NewGuildManager.Instance.GuideAction == NewGuildConfig.GuideAction.Strength_Step4)
						{
							this.upGradeCard();
							NewGuildManager.Instance.removeGuild(view.bagCardDetail.cachedGO);
						}
					}
					else
					{
						this.upGradeCard();
					}
					break;
				case "Evolve":
					// A card already at its top quality gets a message, and the guide check and
					// evolve screen are skipped.
					if (UIDataManager.Instance.GetCardReachMaxQuailty(this.cardVO))
					{
						UITool.ShowFloatMsg("卡牌已进化到最大品质");
						return;
					}
					if (DataSource.newguide)
					{
						if (NewGuildManager.Instance.GuideAction == NewGuildConfig.GuideAction.EVOlE_Step4)
						{
							SendNotification("OPEN_EVOLVE", this.cardVO);
							NewGuildManager.Instance.removeGuild(view.bagCardDetail.cachedGO);
						}
					}
					else
					{
						SendNotification("OPEN_EVOLVE", this.cardVO);
					}
					break;
				case "UpgradeSkill":
					this.UpgradeSkill();
					break;
				// Toggles the hero's lock state on the server by bag index. cardVO.Locked and the
				// button are changed only inside the success callbacks, so nothing changes locally
				// if a request does not succeed. Unlocking shows the collect tip, and locking
				// hides it.
				case "Collect":
					if(this.cardVO.Locked)
					{
						Cmds1.UnLockHero(
							UIDataManager.Instance.GetBagIndex(this.cardVO),
							(data) =>
							{
                                Log.Wsy("unlocked:" + data);
                                cardVO.Locked = false;

                                view.ShowCollctTips = true;

                                view.collectBtnText = cardVO.Locked ? "取消收藏" : "收藏";
                                view.collectBtnIsCollect = cardVO.Locked;
								
							},
							null);
					}
					else
					{
						Cmds1.LockHero(
							UIDataManager.Instance.GetBagIndex(this.cardVO),
							(data) =>
							{
                                Log.Wsy("locked:" + data);
                                cardVO.Locked = true;

                                view.collectBtnText = cardVO.Locked ? "取消收藏" : "收藏";

                                view.ShowCollctTips = false;

                                view.collectBtnIsCollect = cardVO.Locked;
							},
							null);
					}
					break;
				case "Compound":
					int index = UIDataManager.Instance.GetDebrisIndex(
						UIDataManager.Instance.role.Fragments
						.Find(
						(a) =>
						{
							return a.Name == this.debrisVO.Name;
						}));

					// Own fragments and wannengSuipan fragments together must reach Compound_Num.
					// For example, if Compound_Num were 10 with 7 own and 5 wannengSuipan, the
					// check passes.
					if (view.debrisDetail.debrisCount + view.debrisDetail.wannengSuipanCount >= DebrisCardDetailView.Compound_Num)
					{
						// cha is how many wannengSuipan fragments would be used (3 in the example
						// above), and the player must confirm that first. With enough own
						// fragments, cha is 0 or less and compounding starts straight away.
						int cha = DebrisCardDetailView.Compound_Num - view.debrisDetail.debrisCount;
						if(cha > 0)
						{
							MsgBox.Instance.Show(
								CompoundHanlder, String.Empty, "确定使用" + cha.ToString() + "个万能碎片合成卡牌?", "确定", "取消"
							);
						}
						else
						{
							CompoundHanlder(true);
						}
					}
					else
					{
						UITool.ShowFloatMsg("碎片不足");
					}
					break;
				case "Showlian":// 显示 or 不显示连携技配表

                    view.ShowLianxie();

				break;		
                case "resourceBtn":
                    view.ShowCard(false);
                    break;
				// Both arrows pass the last valid bag index so NextCard can stop at the end of the
				// bag.
				case "LeftBtn":
					int count = UIDataManager.Instance.Bag.Count;
					this.NextCard(cardIndex, count - 1, false);
					break;
				case "RightBtn":
					int count2 = UIDataManager.Instance.Bag.Count;
					this.NextCard(cardIndex, count2 - 1, true);
					break;
			}
		}

		/// <summary>
		/// Steps one position in the given direction and does nothing once outside 0..indexMax.
		/// Cards whose Leadership is above 900 are skipped by recursing further. For example, from
		/// 2 going right with bag[3] at 950 and bag[4] at 100, the screen shows bag[4].
		/// </summary>
		private void NextCard(int currIndex, int indexMax, bool isNext)
		{
			int nextIndex = 0;
			nextIndex = currIndex + (isNext ? 1 : -1);

			if (nextIndex >= 0 && nextIndex <= indexMax)
			{
				HeroConfig tempHero = UIDataManager.Instance.Bag[nextIndex];
				CardsQualityDataConfig tempLevelData = tempHero.LvData;
				if (tempLevelData.Leadership > 900)
				{
					this.NextCard(nextIndex, indexMax, isNext);
				}
				else
				{
					// Pending skill levels belong to the card being left, so they are sent before
					// cardVO is replaced.
					CheckSkillUpgrade();
					cardVO = tempHero;
					levelData = tempLevelData;
					this.Update();
				}
			}
		}

		/// <summary>
		/// MsgBox callback and direct path share this method; only a true value starts the
		/// FragmentCombining request.
		/// </summary>
		private void CompoundHanlder(bool value)
		{
			if (value)
			{
				UITool.ShowLoading(true);
				Cmds1.FragmentCombining(
					this.debrisVO.Name,
					(data) =>
					{
						UITool.ShowLoading(false);
						view.debrisDetail.buff.Go();
						UITool.ShowFloatMsg("合成成功");

						FragmentSimpleConfig fragment = UIDataManager.Instance.role.Fragments
							.Find((a) => { return a.Name == this.debrisVO.Name; });
						// Own fragments are reduced locally by Compound_Num, and any shortfall
						// comes out of the wannengSuipan count. For example, Count 7 with
						// Compound_Num 10 goes to -3, so Count becomes 0 and 3 is taken from
						// wannengConig.
						int value2 = 0;
						if (fragment != null)
						{
							fragment.Count -= DebrisCardDetailView.Compound_Num;
							if (fragment.Count < 0)
							{
								value2 = Mathf.Abs(fragment.Count);
								fragment.Count = 0;
							}
						}
						if (view.debrisDetail.wannengConig != null)
						{
							view.debrisDetail.wannengConig.Count -= value2;
							view.debrisDetail.SetWannengCount();
						}
						UIDataManager.Instance.AddRewardData(data, false);
						SendNotification("UPDATE_DEBRIS_BAG");
						// The count shown is clamped so it never goes below 0.
						view.debrisDetail.debrisCount = UIDataManager.Instance.GetFragmentConut(debrisVO) < 0 ? 0 : UIDataManager.Instance.GetFragmentConut(debrisVO);

						view.debrisDetail.CardSke.gameObject.SetActive(true);
						// The card animation plays once on track 1, and its End handler hides the
						// skeleton object again.
						view.debrisDetail.CardSke.state.SetAnimation(1, "go", false).End +=
							(state, trackindex) => 
							{
								view.debrisDetail.CardSke.gameObject.SetActive(false);
							};
					}, null);
			}
		}

		/// <summary>
		/// Applies one skill level locally with no server call. The level, skillAddLevel and the
		/// role's coin all change here, and CheckSkillUpgrade sends the total later.
		/// </summary>
		private void UpgradeSkill()
		{
			// The shown skill level is SkillKillLevel + 1, so this keeps it below the card level
			// before the upgrade. At card level 10, SkillKillLevel 8 (shown as 9) may rise to
			// shown 10, but not further.
			if (this.cardVO.SkillKillLevel + 1 < this.cardVO.Level)
			{
				// The cost is for the level being reached, the shown level plus one; CardSkillView
				// shows the same lookup as the price.
				int coin = DataReader.GetSkillLevelUpCoin(cardVO.SkillKillLevel + 2);
				if (coin > UIDataManager.Instance.role.RoleInfo.Coin)
				{
					UITool.ShowFloatMsg("金币不足");
					return;
				}
				this.skillAddLevel++;
				this.cardVO.SkillKillLevel++;
				// The coin is deducted locally, and UPDATE_ROLE_INFO lets other screens redraw
				// with the new balance.
				UIDataManager.Instance.role.RoleInfo.Coin -= coin;
				this.SendNotification("UPDATE_ROLE_INFO");

				if (view.bagCardDetail.modelAnim.AnimationName != "Win")
				{
                    //卡牌升级动画
					view.bagCardDetail.modelAnim.state.SetAnimation(0, "Win", false);
					view.bagCardDetail.modelAnim.state.AddAnimation(0, "Idle", true, 0);
				}
				Update();
				if (this.cardVO.LvData.SkillKill != null)
				{
					int quality = cardVO.LvData.Quality;

					String skillDesc;
					// LevelDesc's {2} placeholder gets Value1 when it is positive, otherwise
					// Value2.
					if (cardVO.LvData.SkillKill.Value1 > 0)
					{
						skillDesc = cardVO.LvData.SkillKill.LevelDesc.Replace("{2}", cardVO.LvData.SkillKill.Value1.ToString());
					}
					else
					{
						skillDesc = cardVO.LvData.SkillKill.LevelDesc.Replace("{2}", cardVO.LvData.SkillKill.Value2.ToString());
					}
					UITool.ShowFloatMsg(skillDesc);
				}
			}
			else
			{
				UITool.ShowFloatMsg("技能等级不可超过武将等级");
			}
		}

		/// <summary>
		/// Upgrading needs the card below MaxLv of its quality and its level not above the role
		/// level; a card at the role level may still open the upgrade screen.
		/// </summary>
		private void upGradeCard()
		{
			if (this.cardVO.Level < this.levelData.MaxLv)
			{
				if (this.cardVO.Level > UIDataManager.Instance.role.RoleInfo.Level)
				{
					UITool.ShowFloatMsg("卡牌等级大于角色等级，无法强化");
				}
				else
				{
					SendNotification("OPEN_UPGRADE", this.cardVO);
				}

			}
			else
			{
				UITool.ShowFloatMsg("已达等级上限");
			}
		}

		/// <summary>
		/// Places the guide marker at a fixed offset on the card panel for whichever of the two
		/// guide steps is current.
		/// </summary>
		private void addNewGuild()
		{
			if (NewGuildManager.Instance.GuideAction == NewGuildConfig.GuideAction.Strength_Step4)
				NewGuildManager.Instance.addGuild(view.bagCardDetail.cachedGO, new Vector3(140, -276, 0), 1, 1.5f);
			if (NewGuildManager.Instance.GuideAction == NewGuildConfig.GuideAction.EVOlE_Step4)
				NewGuildManager.Instance.addGuild(view.bagCardDetail.cachedGO, new Vector3(291, -278, 0), 1, 1.5f);
		}
	}
