/*
 * Shows the details panel for a selected stage and handles its sweep, enter-battle and close
 * buttons. Show looks at SceneControl's battle type and fills the panel through one of four
 * display methods. Only MainShow and TimeLimitDupShow load stage data, and MainShow also stores it
 * in DataSource.CurrentEnemyZhen, which the sweep and enter handlers read later. Each sweep click
 * checks star count, remaining tries, fatigue and bag space inside an asynchronous GetLevelStar
 * callback. It then either sweeps at once, or opens a purchase or confirm dialog whose callback
 * runs the sweep. The request data is kept in Onewininfo and tenCount between the click and that
 * callback.
 */
using System;
using System.Collections.Generic;
using PureMVC.Patterns;
using UnityEngine;

public class MapMessageView : BasePanel {
	/// <summary>
	/// Called with the clicked object's name by OnBtnClicked, which is wired only to the close
	/// button; when it is null the click does nothing.
	/// </summary>
	public StringDelegate onClickBtn;

	/// <summary>
	/// One enemy slot on the panel: the root sprite is the hero icon, and the child sprites "Bg"
	/// and "BossTag" are found by path.
	/// </summary>
	public class EnemyGrid : BaseView {
		private UISprite iconSprite;
		private UISprite iconBg;
		private UISprite bossTag;

		public EnemyGrid(GameObject go)
			: base(go) {
		}
		protected override void InitStatic() {
			iconSprite = mTrans.GetComponent<UISprite>();
			iconBg = mTrans.Find("Bg").GetComponent<UISprite>();

			bossTag = mTrans.Find("BossTag").GetComponent<UISprite>();
		}
		/// <summary>
		/// Registers tips for this slot, then sets the icon and its quality background. The boss
		/// tag is visible only when the hero id starts with "2" and is hidden otherwise, so a
		/// reused slot never keeps a tag from an earlier hero.
		/// </summary>
		public void SetVO(HeroConfig vo) {
			TipsManger.Instance.RegisterTips(cachedGO, vo, Vector3.zero);
			UITool.SetCardIcon(iconSprite, iconBg, vo.Name, vo.LvData.Quality);
			if (vo._id.Substring(0, 1) == "2") {
				bossTag.alpha = 1;
			}
			else {
				bossTag.alpha = 0;
			}
		}
	}

	private List<EnemyGrid> enemyGridList;
	private SaoDangRewardView saoDangReward;
	private DropRewardItem rewardItem;
	private List<UISprite> starList;


	private GameObject tiliGO;
	private GameObject saoDangGO;
	private GameObject starGO;

	private GameObject closeBtn;
	private GameObject saoDangOneBtn;
	private GameObject saoDangTenBtn;
	private GameObject enterBtn;
	private UISprite enterBtnBg;
	private UISprite enterBtnText;

	private UITexture bossIcon;
	private UILabel saoDangTimesLeftLabel;
	private UILabel titleLabel;
	private UILabel tiliLabel;
	private UILabel dupLeftTimeLabel;
	private UILabel saoDangLeftTimeLabel;
	private UILabel descLabel;
	private UILabel fightAmountLabel;

	/// <summary>
	/// Remaining tries for the current stage, fetched by OnSaoDangTenTimeClicked.
	/// </summary>
	private int times;
	/// <summary>
	/// Running sum of enemy fight values; SetEnemy rebuilds it and the stage label shows it scaled
	/// by 1.6.
	/// </summary>
	private double fightAmount;
	/// <summary>
	/// Single-sweep request, built on every one-sweep click and read by saoDanOneTips, possibly
	/// only after a confirm dialog closes.
	/// </summary>
	private WinInfo Onewininfo;
	/// <summary>
	/// Sweep count picked by the last ten-sweep click; saoDanTenTips reads it again when it
	/// rebuilds its request.
	/// </summary>
	private int tenCount;
	/// <summary>
	/// Cap on one multi-sweep, set again on each click: 3 for chapters above 50, otherwise 10.
	/// </summary>
	private int maxSaodanTenTime = 10;

	// 构造函数
	public MapMessageView(GameObject go)
		: base(go) {
	}

	#region 初始化
	// 基类“初始化静态部件”方法重写
	protected override void InitStatic() {
		// Every widget used by the other methods is looked up here by child path, so this has to
		// run before Show or any click handler.
		titleLabel = mTrans.Find("Title").GetComponent<UILabel>();
		closeBtn = mTrans.Find("Btn_Close").gameObject;
		enterBtn = mTrans.Find("EnterBtn").gameObject;
		enterBtnBg = mTrans.Find("EnterBtn/Background").GetComponent<UISprite>();
		enterBtnText = mTrans.Find("EnterBtn/Sprite").GetComponent<UISprite>();
		saoDangReward = new SaoDangRewardView(mTrans.Find("SaoDangReward").gameObject);

		rewardItem = new DropRewardItem(mTrans.Find("Detial/Reward/Item").gameObject, null);
		starGO = mTrans.Find("Detial/Star").gameObject;
		//表扬建议的普通关卡副本扫荡战斗力显示
		fightAmountLabel = starGO.transform.Find("FightAmount").GetComponent<UILabel>();

		starList = new List<UISprite>();
		// Exactly three star sprites, named Item0 to Item2; SetStar lights the first starNum of
		// them.
		for (int i = 0; i < 3; i++) {
			starList.Add(starGO.transform.Find("Item" + i).GetComponent<UISprite>());
		}

		enemyGridList = new List<EnemyGrid>();
		EnemyGrid enemyGrid = null;
		GameObject item = null;
		Vector3 pos = Vector3.zero;
		// Builds six enemy slots. The first uses the existing "Enemy" object; the other five are
		// clones placed 100 units apart on x. If the template sits at x=20, slot 3 lands at x=320.
		for (int i = 0; i < 6; i++) {
			if (item == null) {
				item = mTrans.Find("Detial/Enemys/Enemy").gameObject;
				enemyGrid = new EnemyGrid(item);
				// The template's position is kept so each clone is offset from it and not from
				// another clone.
				pos = item.transform.localPosition;
			}
			else {
				GameObject clone = GameObject.Instantiate(item) as GameObject;
				UITool.AddChild(clone, item.transform.parent.gameObject);
				clone.transform.localPosition = pos + new Vector3(i * 100, 0);
				enemyGrid = new EnemyGrid(clone);
			}
			enemyGridList.Add(enemyGrid);
		}
		saoDangGO = mTrans.Find("Detial/SaoDang").gameObject;
		saoDangTimesLeftLabel = mTrans.Find("Detial/SaoDang/TenTimesBtn/Times").GetComponent<UILabel>();
		saoDangLeftTimeLabel = mTrans.Find("Detial/SaoDang/Detials/SaoDangLeftTime").GetComponent<UILabel>();
		saoDangOneBtn = mTrans.Find("Detial/SaoDang/OneTimesBtn").gameObject;
		saoDangTenBtn = mTrans.Find("Detial/SaoDang/TenTimesBtn").gameObject;
		dupLeftTimeLabel = mTrans.Find("Detial/SaoDang/Detials/DupLeftTime").GetComponent<UILabel>();
		descLabel = mTrans.Find("Detial/DescLabel").GetComponent<UILabel>();
		tiliGO = mTrans.Find("Detial/Tili").gameObject;
		tiliLabel = tiliGO.transform.Find("Count").GetComponent<UILabel>();
		bossIcon = mTrans.Find("Detial/Boss/Icon").GetComponent<UITexture>();

	}


	// 基类“添加事件”方法重写
	protected override void AddEvent() {
		// Only the close button goes out through onClickBtn; the other three buttons are handled
		// in this class.
		MouseClickEvent.Get(closeBtn).onClick = OnBtnClicked;
		MouseClickEvent.Get(saoDangOneBtn).onClick = OnSaoDangOneTimeClicked;
		MouseClickEvent.Get(saoDangTenBtn).onClick = OnSaoDangTenTimeClicked;
		MouseClickEvent.Get(enterBtn).onClick = OnEnterBtnClicked;
	}
	#endregion

	//进入vip界面
	private void GoToVip(bool is_Click) {
		if (is_Click) {//确定
			Facade.Instance.SendNotification("OPEN_VIP_VIEW", VipView.VipType.TWO);
		}
	}
	//免费挑战逻辑按钮
	private void OnSaoDangOneTimeClicked(GameObject ob) {
		// Chapter and stage are read now, before the asynchronous star lookup, and later decide
		// the special handling of stage 8.
		int chapter = DataSource.CurrentEnemyZhen.Chapter;
		int section = DataSource.CurrentEnemyZhen.Stage;
		Onewininfo = new WinInfo() {
			Chapter = DataSource.CurrentEnemyZhen.Chapter,
			Stage = DataSource.CurrentEnemyZhen.Stage,
			Count = 1
		};

		// Every check runs in the callback, once the star count is known. The star lookup uses the
		// selected chapter and section, while the request uses CurrentEnemyZhen.
		UIDataManager.Instance.GetLevelStar(UIDataManager.Instance.chapterSelected, UIDataManager.Instance.sectionSelected, delegate(int starAmount) {
			int leftTimes = UIDataManager.Instance.role.RoleInfo.LeftDateTime;
			int maxFleft = UIDataManager.Instance.role.RoleInfo.MaxLeftDateTime;
			int starNum = 3;
			int needFattigueValue = DataSource.CurrentEnemyZhen.Fatigue;
			int currFattigueValue = FatigueTimer.GetCurrFatigue();
			int levelTimes = UIDataManager.Instance.GetLevelLastTimes(UIDataManager.Instance.chapterSelected, UIDataManager.Instance.sectionSelected);

			// Sweeps straight away only if the stage has tries left, has three stars, fatigue
			// covers one run and is positive, more than two bag slots are free, and sweep times
			// remain.
			if (levelTimes > 0 && starAmount == starNum && currFattigueValue >= (needFattigueValue) &&
				currFattigueValue > 0 && UIDataManager.Instance.GetBagRemainNum() > 2 && leftTimes > 0) {
				// For stage 8 the try count is checked once more, using the chapter and stage
				// taken from CurrentEnemyZhen.
				if (section != 8 ||
					section == 8 && UIDataManager.Instance.GetLevelLastTimes(chapter, section) != 0) {
					saoDanOneTips(true);
					return;
				}
			}
			// When no direct sweep happens, the messages follow this order: no tries, then missing
			// stars, then bag, fatigue and sweep-time problems.
			if (levelTimes <= 0) {
				MsgBox.Instance.Show(null, string.Empty, "挑战次数用完", "确定");
			}
			else if (levelTimes <= 0 && UIDataManager.Instance.sectionSelected == 8) {
				MsgBox.Instance.Show(null, string.Empty, "挑战次数用完", "确定");
			}
			else if (starAmount < starNum) {
				UITool.ShowMsgBox("三星通关后才可以扫荡");
			}
			else {
				// When CheckBagFull(10) returns true, this handler stops and shows nothing
				// further.
				if (UITool.CheckBagFull(10)) {
					return;
				}
				//释放行动力不足
				if ((currFattigueValue < needFattigueValue) || currFattigueValue <= 0) {
					ShopConfig shopConfig = DataReader.GetShopConfig(BuyShopItemType.BuyFatigue.ToString());
					int currPrice = shopConfig.currPrice;
					int effectValue = shopConfig.effectValue;
					MsgBox.Instance.Show(BuyFatigue, string.Empty, "体力不足，是否花费" + currPrice + "点元宝购买" + effectValue + "点体力?", "返回", "购买体力", false);
				}//是否需要用钻石进行扫荡
				else if (leftTimes <= 0) {
					ShopConfig shopConfig = DataReader.GetShopConfig(BuyShopItemType.DiamondSaoDan.ToString());
					MsgBox.Instance.Show(saoDanOneTips, "提示", "确定花费" + shopConfig.currPrice + "元宝进行扫荡", "确定", "取消", true);
				}
			}
		});
	}

	//购买体力逻辑
	private void BuyFatigue(bool state) {
		// The purchase path runs only when the dialog passes false; true returns without doing
		// anything.
		if (true == state) {
			return;
		}
		UITool.ShowLoading(true, true);
		int leftBuyFatigueNum = UIDataManager.Instance.role.RoleInfo.LeftBuyFatigueNum;
		int maxBuyFatigueNum = UIDataManager.Instance.role.RoleInfo.MaxBuyFatigueNum;
		// Number of purchases already made today, used in the limit message. With a maximum of 5
		// and 0 left, it shows 5.
		int usedNum = maxBuyFatigueNum - leftBuyFatigueNum;
		if (leftBuyFatigueNum <= 0) {
			UITool.ShowLoading(false, true);
			MsgBox.Instance.Show(GoToVip, "提示", "今天已购买体力" + usedNum + "次,购买体力次数不足，提升vip等级可以获得更多次数", "查看特权", "取消", true);
		}
		else {
			ShopConfig shopItemConfig = DataReader.GetShopConfig(BuyShopItemType.BuyFatigue.ToString());

			BuyData data = new BuyData() {
				BuyShopItemType = shopItemConfig._id
			};

			// The loading indicator opened above is closed only in this success callback, or in
			// the limit branch.
			Cmds1.BuyShopItem(data, delegate(RewardConfig param) {
				UIDataManager.Instance.AddRewardData(param, false);
				UITool.ShowLoading(false, true);
				UITool.ShowFloatMsg("购买成功", 2);
			});
		}
	}
	//一键扫荡是否成功的判定
	private void saoDanOneTips(bool value) {
		// Runs only when it is passed true, either directly from the click handler or from the
		// diamond confirm dialog.
		if (true == value) {
			int maxleftTimes = UIDataManager.Instance.role.RoleInfo.MaxLeftDateTime;
			UITool.ShowLoading(true, true);
			//统计
			StatisticsManager.Instance.remain_Gold = UIDataManager.Instance.role.RoleInfo.Diamond;
			StatisticsManager.Instance.GoldType = 53;
			RoleInfo rilod = UIDataManager.Instance.role.RoleInfo;

			// After the reward arrives, the stage's try count is reduced by 1 before TimeShow, so
			// the labels show the new count.
			Cmds1.WinTenTime(Onewininfo, delegate(GetShaoDanReward1Config param) {
				UITool.ShowLoading(false, true);
				UIDataManager.Instance.AddRewardData(param.Rewards, false);
				saoDangReward.Show(true);
				saoDangReward.ShowReward(param.rewadlist);
				saoDangLeftTimeLabel.text = string.Format("{0}/{1}", UIDataManager.Instance.role.RoleInfo.LeftDateTime, maxleftTimes);
				UIDataManager.Instance.ReduceLevelLastTimes(DataSource.CurrentEnemyZhen.Chapter, DataSource.CurrentEnemyZhen.Stage, 1);
				TimeShow(DataSource.CurrentEnemyZhen.Chapter, DataSource.CurrentEnemyZhen.Stage);
				StatisticsManager.Instance.LogUserGold();
				// The level-up animation plays only when the reward includes role info whose level
				// differs from the level held before the call.
				if (param.Rewards.roleInfo != null && param.Rewards.roleInfo.Level != rilod.Level) {
					UITool.shengJi.AnitionGo(rilod.Level, param.Rewards.roleInfo.Level, 
					rilod.Leadership, param.Rewards.roleInfo.Leadership);
				}
			});
		}
	}
	//十次扫荡逻辑
	private void OnSaoDangTenTimeClicked(GameObject ob) {
		int chapter = DataSource.CurrentEnemyZhen.Chapter;
		int section = DataSource.CurrentEnemyZhen.Stage;
		times = UIDataManager.Instance.GetLevelLastTimes(chapter, section);
		int acount = times;
		Log.Cly(chapter + " " + section + " " + times, string.Empty);

		// Example: in chapter 60 with 7 tries left, acount is clamped to 3; in chapter 10 with 7
		// tries, it stays 7.
		maxSaodanTenTime = chapter > 50 ? 3 : 10;
		if (acount > maxSaodanTenTime) {
			acount = maxSaodanTenTime;
		}
		Log.Cly(acount + " -----", string.Empty);
		if (acount == 0) {
			MsgBox.Instance.Show(null, string.Empty, "该副本挑战次数不足", "确定");
			return;
		}
		// Both branches store the smaller of acount and the cap, because acount is already
		// clamped.
		if (acount < maxSaodanTenTime) {
			tenCount = acount;
		}
		else {
			tenCount = maxSaodanTenTime;
		}

		// This request object is used only for the checks below; saoDanTenTips builds its own from
		// tenCount.
		WinInfo wininfo = new WinInfo() {
			Chapter = UIDataManager.Instance.chapterSelected,
			Stage = UIDataManager.Instance.sectionSelected,
			Count = tenCount
		};
		UIDataManager.Instance.GetLevelStar(UIDataManager.Instance.chapterSelected, UIDataManager.Instance.sectionSelected, delegate(int starAmount) {
			Log.Cly("444 :" + wininfo.Count, string.Empty);
			int leftTimes = UIDataManager.Instance.role.RoleInfo.LeftDateTime;
			int maxleftTimes = UIDataManager.Instance.role.RoleInfo.MaxLeftDateTime;
			int levelStar = 3;
			int needFattigueValue = DataSource.CurrentEnemyZhen.Fatigue;
			int currFattigueValue = FatigueTimer.GetCurrFatigue();

			// Every resource is compared against the sweep count: fatigue must cover needFatigue ×
			// count, and free bag slots and sweep times must each be at least count.
			if (wininfo.Count > 0 && starAmount == levelStar && currFattigueValue >= (needFattigueValue * wininfo.Count) &&
				UIDataManager.Instance.GetBagRemainNum() >= (1 * wininfo.Count) && leftTimes >= wininfo.Count) {
				saoDanTenTips(true);
			}
			else if (starAmount < levelStar) {
				MsgBox.Instance.Show(null, string.Empty, "三星通关后才可扫荡", "确定");
			}
			else {
				if (UITool.CheckBagFull(10)) {
					return;
				}
				if ((currFattigueValue < (needFattigueValue * acount)) || currFattigueValue <= 0) {
					ShopConfig shopConfig = DataReader.GetShopConfig(BuyShopItemType.BuyFatigue.ToString());
					int currPrice = shopConfig.currPrice;
					int effectValue = shopConfig.effectValue;
					MsgBox.Instance.Show(BuyFatigue, string.Empty, "体力不足，是否花费" + currPrice + "点元宝购买" + effectValue + "点体力?", "返回", "购买体力", false);
				}
				else if (leftTimes < maxSaodanTenTime) {
					ShopConfig shopConfig = DataReader.GetShopConfig(BuyShopItemType.DiamondSaoDan.ToString());
					MsgBox.Instance.Show(saoDanTenTips, "提示", "确定花费" + ((tenCount - leftTimes) * shopConfig.currPrice) + "元宝进行扫荡", "确定", "取消", true);
				}
				else if (wininfo.Count < 1) {
					MsgBox.Instance.Show(null, string.Empty, "扫荡次数不足", "确定");
				}
			}
		});
	}
	//表扬建议的是否进行扫荡的判定
	private void saoDanTenTips(bool value) {
		if (true == value) {
			// Rebuilds the request from the selected chapter and section with tenCount, so it
			// matches what the click handler checked.
			WinInfo wininfo = new WinInfo() {
				Chapter = UIDataManager.Instance.chapterSelected,
				Stage = UIDataManager.Instance.sectionSelected,
				Count = tenCount
			};
			//统计
			StatisticsManager.Instance.remain_Gold = UIDataManager.Instance.role.RoleInfo.Diamond;
			StatisticsManager.Instance.GoldType = 53;
			RoleInfo rilod = UIDataManager.Instance.role.RoleInfo;
			UITool.ShowLoading(true, true);
			Cmds1.WinTenTime(wininfo, delegate(GetShaoDanReward1Config param) {
				UITool.ShowLoading(false, true);
				UIDataManager.Instance.AddRewardData(param.Rewards, false);

				StatisticsManager.Instance.LogUserGold();
				saoDangReward.Show(true);
				saoDangReward.ShowReward(param.rewadlist);
				// Reduces the stage's tries by the full count that was sent, then refreshes the
				// counters.
				UIDataManager.Instance.ReduceLevelLastTimes(DataSource.CurrentEnemyZhen.Chapter, DataSource.CurrentEnemyZhen.Stage, wininfo.Count);
				TimeShow(DataSource.CurrentEnemyZhen.Chapter, DataSource.CurrentEnemyZhen.Stage);
				saoDangLeftTimeLabel.text = string.Format("{0}/{1}", UIDataManager.Instance.role.RoleInfo.LeftDateTime, UIDataManager.Instance.role.RoleInfo.MaxLeftDateTime);
				int levelTimes = UIDataManager.Instance.GetLevelLastTimes(UIDataManager.Instance.chapterSelected, UIDataManager.Instance.sectionSelected);
				// Above chapter 50 the enter button switches to its buy-tries look once no tries
				// are left; other chapters always keep the enter look.
				if (UIDataManager.Instance.chapterSelected > 50) {
					enterBtnText.spriteName = levelTimes > 0 ? "进入战斗" : "购买次数";
					enterBtnBg.spriteName = levelTimes > 0 ? "button1_red" : "button1_green";
				}
				else {
					enterBtnBg.spriteName = "button1_red";
					enterBtnText.spriteName = "进入战斗";
				}
				if (param.Rewards.roleInfo != null && param.Rewards.roleInfo.Level != rilod.Level) {
					UITool.shengJi.AnitionGo(rilod.Level, param.Rewards.roleInfo.Level, 
					rilod.Leadership, param.Rewards.roleInfo.Leadership);
				}
			});
		}
	}

	private void OnBtnClicked(GameObject source) {
		if (onClickBtn != null) {
			onClickBtn(source.name);
		}
	}
	//进入战斗的逻辑
	private void OnEnterBtnClicked(GameObject source) {
		// Stays at 0 when no stage is loaded, so the Level fatigue check passes on fatigue alone.
		int needFattigueValue = 0;
		if (DataSource.CurrentEnemyZhen != null) {
			needFattigueValue = DataSource.CurrentEnemyZhen.Fatigue;
		}
		int levelTimes = UIDataManager.Instance.GetLevelLastTimes(UIDataManager.Instance.chapterSelected, UIDataManager.Instance.sectionSelected);
		switch (SceneControl.Instance.battleType) {
			case SceneControl.BattleType.Level:
				// A bag check of 4 free slots is used for entering a battle, against 10 for
				// sweeps.
				if (UITool.CheckBagFull(4)) {
					return;
				}
				// With enough fatigue and tries, the helper-select view opens when the role's
				// limit table has the Helper key, and the embattle view otherwise.
				if (FatigueTimer.GetCurrFatigue() >= needFattigueValue && levelTimes > 0) {
					if (levelTimes != 0) {
						if(UIDataManager.Instance.role.LimitDic.ContainsKey(LimitIdEum.Helper))
						{
							Facade.Instance.SendNotification("OPEN_AID_SELECT");
						}else{
							Facade.Instance.SendNotification("OPEN_EMBATTLE");
						}
					}
					else if (UIDataManager.Instance.chapterSelected > 50) {
						buyTime(true);
						MsgBox.Instance.Show(null, string.Empty, "此关卡剩余数次为0", "确定");
					}
					else {
						MsgBox.Instance.Show(null, string.Empty, "挑战次数已经用完", "确定");
					}
				}
				else if (FatigueTimer.GetCurrFatigue() < needFattigueValue || FatigueTimer.GetCurrFatigue() <= 0) {
					ShopConfig shopConfig = DataReader.GetShopConfig(BuyShopItemType.BuyFatigue.ToString());
					int currPrice = shopConfig.currPrice;
					int effectValue = shopConfig.effectValue;
					MsgBox.Instance.Show(BuyFatigue, string.Empty, "体力不足，是否花费" + currPrice + "点元宝购买" + effectValue + "点体力?", "返回", "购买体力", false);
				}
				else if (levelTimes < 1) {
					if (UIDataManager.Instance.chapterSelected > 50) {
						buyTime(true);
					}
					else {
						MsgBox.Instance.Show(null, string.Empty, "此关卡剩余数次为0", "确定");
					}
				}
				break;
			case SceneControl.BattleType.PaTaDup:
				// Tower tries are read from the first tower config only.
				Debug.Log("爬塔剩余次数是" + DataSource.PaTaZhenConfigs[0].LastNum);
				if (DataSource.PaTaZhenConfigs[0].LastNum > 0) {
					if (UITool.CheckBagFull(4)) {
						return;
					}
					if (UIDataManager.Instance.role.LimitDic.ContainsKey(LimitIdEum.Helper)) {
						Facade.Instance.SendNotification("OPEN_AID_SELECT");
					}
					else {
						Facade.Instance.SendNotification("OPEN_EMBATTLE");
					}
				}
				else {
					MsgBox.Instance.Show(null, string.Empty, "挑战次数已经用完", "确定");
				}
				break;
			// Fatigue is checked before the bag check's result is used further and before tries; a
			// shortage returns early, so the guide removal at the end is skipped.
			case SceneControl.BattleType.TimeLimitDup:
				if (UITool.CheckBagFull(4)) {
					return;
				}
				int currFatigueN = FatigueTimer.GetCurrFatigue();
				if (currFatigueN < needFattigueValue || currFatigueN <= 0) {
					ShopConfig shopConfig = DataReader.GetShopConfig(BuyShopItemType.BuyFatigue.ToString());
					int currPrice = shopConfig.currPrice;
					int effectValue = shopConfig.effectValue;
					MsgBox.Instance.Show(BuyFatigue, string.Empty, "体力不足，是否花费" + currPrice + "点元宝购买" + effectValue + "点体力?", "返回", "购买体力", false);
					return;
				}
				else {
					if (DataSource.CurrentEnemyZhen.LastNum > 0) {
						if (UIDataManager.Instance.role.LimitDic.ContainsKey(LimitIdEum.Helper)) {
							Facade.Instance.SendNotification("OPEN_AID_SELECT");
						}
						else {
							Facade.Instance.SendNotification("OPEN_EMBATTLE");
						}
					}
					else {
						MsgBox.Instance.Show(null, string.Empty, "挑战次数已经用完", "确定");
					}
				}
				break;
			// Experience battles need no checks here, so this falls straight through to the guide
			// removal.
			case SceneControl.BattleType.Experience:

				break;
		}

		// Reached after every case except the early returns above.
		NewGuildManager.Instance.removeGuild(cachedGO);
	}
	//购买挑战次数的逻辑
	private void buyTime(bool value) {
		UIDataManager.Instance.BuyShopItem(BuyShopItemType.BuyHardStageNum);
	}

	#region 方法
	// 基类“显示或隐藏”方法重写
	public override void Show(bool isShow) {
		base.Show(isShow);
		// The enter button is reset to its default look on every show or hide; TimeShow may change
		// it again for stages.
		enterBtnBg.spriteName = "button1_red";
		enterBtnText.spriteName = "进入战斗";
		if (isShow) {
			switch (SceneControl.Instance.battleType) {
				case SceneControl.BattleType.Level:
					MainShow();
					break;
				case SceneControl.BattleType.PaTaDup:
					PaTaDupShow();
					break;
				case SceneControl.BattleType.TimeLimitDup:
					TimeLimitDupShow();
					break;
				case SceneControl.BattleType.Experience:
					ExperienceShow();
					break;
			}
		}
	}

	/// <summary>
	/// Sets the enter button and the counters from the stage's remaining tries. The sweep count
	/// label is capped at 10: 15 tries shows "10", 4 tries shows "4".
	/// </summary>
	public void TimeShow(int chapter, int section) {
		int levelTimes = UIDataManager.Instance.GetLevelLastTimes(chapter, section);
		enterBtnText.spriteName = levelTimes > 0 ? "进入战斗" : "购买次数";
		enterBtnBg.spriteName = levelTimes > 0 ? "button1_red" : "button1_green";
		dupLeftTimeLabel.text = "今日剩余副本次数:" + levelTimes;
		if (levelTimes <= 10) {
			saoDangTimesLeftLabel.text = levelTimes + string.Empty;
		}
		else {
			saoDangTimesLeftLabel.text = "10";
		}
	}

	public void UpdataStageRecod() {
		TimeShow(DataSource.CurrentEnemyZhen.Chapter, DataSource.CurrentEnemyZhen.Stage);
	}
	//副本的数据表现
	private void MainShow() {
		// Stars and counters come from the selected chapter and section first; the stage details
		// fill in when GetStageInfo answers.
		saoDangGO.SetActive(true);
		starGO.SetActive(true);
		StarShow();
		int chapter = UIDataManager.Instance.chapterSelected;
		int section = UIDataManager.Instance.sectionSelected;
		TimeShow(chapter, section);
		saoDangLeftTimeLabel.text = string.Format("{0}/{1}", UIDataManager.Instance.role.RoleInfo.LeftDateTime, UIDataManager.Instance.role.RoleInfo.MaxLeftDateTime);
		UITool.ShowLoading(true);
		UIDataManager.Instance.GetStageInfo(chapter, section, delegate(ZhenConfig param) {
			UITool.ShowLoading(false);
			bossIcon.alpha = 1;
			TextureManager.Instance.cardHero.SetTexture(param.NPCid, bossIcon);
			bossIcon.MakePixelPerfect();
			titleLabel.text = param.Name + string.Empty;
			tiliGO.SetActive(true);
			tiliLabel.text = param.Fatigue + string.Empty;
			descLabel.text = param.Describest;
			// Stores the loaded stage, which the sweep and enter handlers read afterwards.
			DataSource.CurrentEnemyZhen = param;
			SetReward(param.Drop.DropStForShow);

			SetEnemy(param.GetListHero());
			// Must come after SetEnemy, which rebuilds fightAmount. Example: enemies totalling
			// 1000 show 1600.
			fightAmountLabel.text = ((int)(fightAmount * 1.6)).ToString();
		});
	}

	private void StarShow() {
		UIDataManager.Instance.GetLevelStar(UIDataManager.Instance.chapterSelected, UIDataManager.Instance.sectionSelected, delegate(int starNum) {
			SetStar(starNum);
		});
	}

	/// <summary>
	/// Example: starNum 2 makes Item0 and Item1 visible and hides Item2; values of 3 or more light
	/// all three.
	/// </summary>
	private void SetStar(int starNum) {
		for (int i = 0, max = starList.Count; i < max; i++) {
			starList[i].alpha = i < starNum ? 1 : 0;
		}
	}
	//爬塔的数据表现
	private void PaTaDupShow() {
		saoDangGO.SetActive(false);
		tiliGO.SetActive(false);
		starGO.SetActive(false);
		titleLabel.text = "爬塔";
		descLabel.text = "神塔艰难无比，层数越高难度越大，但奖励也将越丰富。";
		// Enemies come from the first tower config and the shown rewards from the last one.
		SetEnemy(DataSource.PaTaZhenConfigs[0].GetListHero());
		SetReward(DataSource.PaTaZhenConfigs[DataSource.PaTaZhenConfigs.Count - 1].AllDropStr.DropStForShow);
	}
	//时空迷失的ui表现
	private void TimeLimitDupShow() {
		saoDangGO.SetActive(false);
		starGO.SetActive(true);

		// Unlike MainShow, this reads the stage already held in CurrentEnemyZhen and shows its
		// text at once; only enemies and rewards wait for GetStageInfo.
		int star = DataSource.CurrentEnemyZhen.Star;

		SetStar(star);
		//日常副本的战斗力
		fightAmount = 0;
		bossIcon.alpha = 1;
		TextureManager.Instance.cardHero.SetTexture(DataSource.CurrentEnemyZhen.NPCid, bossIcon);
		bossIcon.MakePixelPerfect();
		titleLabel.text = DataSource.CurrentEnemyZhen.Name + string.Empty;
		tiliLabel.text = DataSource.CurrentEnemyZhen.Fatigue + string.Empty;
		descLabel.text = DataSource.CurrentEnemyZhen.Describest + string.Empty;

		UIDataManager.Instance.GetStageInfo(DataSource.CurrentEnemyZhen.Chapter, DataSource.CurrentEnemyZhen.Stage, delegate(ZhenConfig param) {
			SetReward(param.Drop.DropStForShow);

			SetEnemy(param.GetListHero());
			fightAmountLabel.text = ((int)(fightAmount * 1.6f)).ToString();
		});
	}
	//经验副本的数据表现
	private void ExperienceShow() {
		saoDangGO.SetActive(false);
		tiliGO.SetActive(false);
		starGO.SetActive(false);
	}


	private void HeroResLoaded(ResLoader data) {
	}
	private void SetReward(string data) {
		rewardItem.ResetItemVO(data);
	}

	/// <summary>
	/// A null list counts as empty, so every slot is hidden. Heroes beyond the six slots are
	/// neither shown nor added to fightAmount.
	/// </summary>
	private void SetEnemy(List<HeroConfig> heroList) {
		int count = heroList != null ? heroList.Count : 0;
		fightAmount = 0;
		for (int i = 0, max = enemyGridList.Count; i < max; i++) {
			EnemyGrid grid = enemyGridList[i];
			if (i < count) {
				HeroConfig vo = heroList[i];
				double temp = vo.HeroFightNum();
				fightAmount += temp;
				grid.Show(true);
				grid.SetVO(vo);
			}
			else {
				grid.Show(false);
			}
		}
	}
	#endregion
}
