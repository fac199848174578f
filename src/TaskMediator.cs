/*
 * Shows the player's task list and acts on it. TaskMediator answers open and update notifications
 * by taking the role's current tasks, keyed by tab index, and handing them to TaskView, which
 * builds one TaskItem per task. Each TaskItem fills its row from the task config found for its
 * TaskSimpleConfig and shows a go-to, claim or completed state from its finish status. On click, a
 * row either sends a notification that opens the panel where the task can be done, or asks the
 * server for the reward. TaskItem.Update does nothing until UpdateItemVO has set vo.
 */
using PureMVC.Interfaces;
using System.Collections.Generic;
using System;
using UnityEngine;

/// <summary>
/// One row of the task list. InitStatic finds its parts by child name, so the prefab needs children
/// such as Goto, Label_Name, Label_Progress, Icon, Sprite_Complete, TaskBar, Btn_Get and
/// Reward/Gold, Coin, Card and Exp.
/// </summary>
public class TaskItem : BaseItem
{
    private int limitConfig;

    public TaskTableConfig vo;
    public TaskSimpleConfig simpleVO;
    public GameObject GoToBtn;
    public PermitType MyPermitType;

    private GameObject getBtn;
    private UILabel nameLabel;
    private UILabel progressLabel;
    private UISlider taskBar;
    private UISprite iconSprite;
    private UISprite stateSprite;

    private TaskRewardView goldReward;
    private TaskRewardView coinReward;
    private TaskRewardView cardReward;
    private TaskRewardView expReward;

    private UIGrid grid;

    /// <summary>
    /// Set by the SetLimitOpen callback in the WinEnemy branch of OnClickGoToBtn. That branch reads
    /// it to choose between opening the boss panel and showing a floating message.
    /// </summary>
    public bool B_Qiangdi = false;

    /// <summary>
    /// Shop config for buying fatigue, read once in InitStatic. Its GitSt and currPrice build the
    /// purchase prompt.
    /// </summary>
    private ShopConfig bagGridProp;
    /// <summary>
    /// Amount text shown in the fatigue purchase prompt, cut from bagGridProp.GitSt.
    /// </summary>
    public string value;


    public TaskItem(GameObject go,object itemVO):base(go,itemVO)
    {
	}

    protected override void InitStatic()
    {
        base.InitStatic();
        GoToBtn = mTrans.Find("Goto").gameObject;
        nameLabel = mTrans.Find("Label_Name").GetComponent<UILabel>();
        progressLabel = mTrans.Find("Label_Progress").GetComponent<UILabel>();
        iconSprite = mTrans.Find("Icon").GetComponent<UISprite>();
        stateSprite = mTrans.Find("Sprite_Complete").GetComponent<UISprite>();
        taskBar = mTrans.Find("TaskBar").GetComponent<UISlider>();
        getBtn = mTrans.Find("Btn_Get").gameObject;
        grid = mTrans.Find("Reward").GetComponent<UIGrid>();
        goldReward = new TaskRewardView(mTrans.Find("Reward/Gold").gameObject);
        coinReward = new TaskRewardView(mTrans.Find("Reward/Coin").gameObject);
        cardReward = new TaskRewardView(mTrans.Find("Reward/Card").gameObject);
        expReward = new TaskRewardView(mTrans.Find("Reward/Exp").gameObject);

        MouseClickEvent.Get(getBtn).onClick = OnClickBtn;

        MouseClickEvent.Get(GoToBtn).onClick = OnClickGoToBtn;

        // Loaded here so the Fatigue go-to branch can build its prompt straight away. BuyTili
        // reads the config again when the purchase is confirmed.
        bagGridProp = DataReader.GetShopConfig(BuyShopItemType.BuyFatigue.ToString());
    }

    private void OnClickGoToBtn(GameObject ob)
    {
        // Picks what to open from MyPermitType, which Update copies from the task config. A permit
        // type with no case opens nothing and only clears the guide below.
        switch (MyPermitType)
        {
            case PermitType.UpgradeCard://强化
                OpenEvolve_Level();
                break;
            case PermitType.Evolve://进化
                PureMVC.Patterns.Facade.Instance.SendNotification(NotiConst.OPEN_CHARACTAR, CharactarView.Tab.Bag);
                break;
            case PermitType.Win://赢1场
                UIDataManager.Instance.Battle_Type = UIDataManager.BattleType.Normal;
                Log.Fenmetro("关卡任务：" + vo.Premisest);
                // Win tasks carry chapter and level in brackets inside Premisest, either
                // full-width or ASCII. For "Win（3,5）" the text after the bracket is "3,5）", which
                // splits into "3", "5" and an empty string, giving chapter 3 and level 5. With no
                // bracket at all, start stays -1 and the whole string is split.
                int start = vo.Premisest.IndexOf('（');
                if (start == -1)
                    start = vo.Premisest.IndexOf('(');
                string[] levelinfo = vo.Premisest.Substring(start + 1).Split(new char[] { ',', '）', ')' });
                int chapterId = int.Parse(levelinfo[0]);
                int levelId = int.Parse(levelinfo[1]);
                UITool.ToLevelMap(chapterId, levelId, true);
                break;
            case PermitType.AllWin://赢20场
                UIDataManager.Instance.Battle_Type = UIDataManager.BattleType.Normal;
                PureMVC.Patterns.Facade.Instance.SendNotification(NotiConst.OPEN_BATTLE);
                break;
            case PermitType.GetNewCard://获得一张新卡牌
                PureMVC.Patterns.Facade.Instance.SendNotification(NotiConst.OPEN_STORE, StoreView.Tab.GetCard);
                break;
            case PermitType.Charge://充值5次
                PureMVC.Patterns.Facade.Instance.SendNotification(NotiConst.OPEN_STORE, StoreView.Tab.Recharge);
                break;
			case PermitType.OneCharge://单次充值大于50
				PureMVC.Patterns.Facade.Instance.SendNotification(NotiConst.OPEN_STORE, StoreView.Tab.Recharge);
			        break;
            case PermitType.Fatigue:
                //用户选择是否购买
                value = bagGridProp.GitSt.Remove(0, 3);
                value = value.Remove(value.Length - 1, 1);
                MsgBox.Instance.Show(new BoolDelegate(BuyTili), string.Empty, "确定花费 [ff0000]" + bagGridProp.currPrice + " [-]元宝购买 [00ff00]"
                    + value + " [-] 体力吗", "确定", "取消", true);
                
                break;
            case PermitType.WinCycle://大乱斗挑战
                PureMVC.Patterns.Facade.Instance.SendNotification(NotiConst.OPEN_DUP, DupView.Tab.TimeLimitDup);
                break;
            case PermitType.WinEnemy://强敌挑战
                // The check reads B_Qiangdi as it stands once SetLimitOpen returns. The boss panel
                // opens only if the callback has set the flag to true by then.
                Cmds1.SetLimitOpen(LimitIdEum.StrongeEnemy, (param) => { B_Qiangdi = param; }, null);
                if (B_Qiangdi)
                {
                    PureMVC.Patterns.Facade.Instance.SendNotification(NotiConst.Open_Boss);
                }
                else
                {
                    UITool.ShowFloatMsg("尚未发现强敌", 2f);
                }
                break;
            case PermitType.WinToFloor://命令塔挑战
                PureMVC.Patterns.Facade.Instance.SendNotification(NotiConst.OPEN_DUP, DupView.Tab.PataDup);
                break;
            case PermitType.SkillUpdate://进化技能
                OpenEvolve_Skill();
                break;
            case PermitType.Combin://合成武将
                PureMVC.Patterns.Facade.Instance.SendNotification(NotiConst.OPEN_Compound);
                break;
			case PermitType.Jjc://竞技场
				PureMVC.Patterns.Facade.Instance.SendNotification(NotiConst.OPEN_CHALLENGE);
				break;
            case PermitType.SkillUpdateTimes:
                PureMVC.Patterns.Facade.Instance.SendNotification(NotiConst.OPEN_CHARACTAR);
                break;
            case PermitType.Friend://添加好友
                PureMVC.Patterns.Facade.Instance.SendNotification(NotiConst.OPEN_FRIEND, FriendView.Tab.FriendFind);
                break;
            case PermitType.Level://获得关卡进度
                PureMVC.Patterns.Facade.Instance.SendNotification(NotiConst.OPEN_BATTLE);
                break;
            case PermitType.GetHero://获得武将
                PureMVC.Patterns.Facade.Instance.SendNotification(NotiConst.OPEN_STORE);
                break;
            case PermitType.Sociaty:
                PureMVC.Patterns.Facade.Instance.SendNotification(NotiConst.OPEN_GUID);
                break;
            case PermitType.zhuling://注灵的任务
                PureMVC.Patterns.Facade.Instance.SendNotification(NotiConst.OPEN_NOTELING_VIEW, UIDataManager.Instance.HeadCard);
                break;
            case PermitType.Lilian://历炼
                PureMVC.Patterns.Facade.Instance.SendNotification("OPEN_EXPERICENCE_VIEW");
                break;
            case PermitType.Talent://天赋
                PureMVC.Patterns.Facade.Instance.SendNotification(NotiConst.OPEN_NEWVALENT);
                break;
        }   
        // Runs for every permit type, including types with no case, and removes the guide from the
        // task panel.
        NewGuildManager.Instance.removeGuild(TaskView.Instance.cachedGO);
    }
    //打开技能面板
    void OpenEvolve_Skill()
    {
        PureMVC.Patterns.Facade.Instance.SendNotification(NotiConst.OPEN_CARD_SKILL, UIDataManager.Instance.HeadCard);
    }
    /// <summary>
    /// 打开强化面板
    /// </summary>
    void OpenEvolve_Level()
    {
        PureMVC.Patterns.Facade.Instance.SendNotification(NotiConst.OPEN_UPGRADE, UIDataManager.Instance.HeadCard);
    }
    private void OnClickBtn(GameObject source)
    {
        // Card rewards need bag space. If the reward holds cards and CheckBagFull reports the bag
        // cannot take that many, the claim stops before any request is sent.
        RewardForShow rewardForShow = UIDataManager.Instance.GetRewardFromString(vo.Reward);

        if (rewardForShow.CardDic.Count > 0 && UITool.CheckBagFull(rewardForShow.CardDic.Count))
        {
            return;
        }
        // The current coin and diamond balances and the fixed type codes are stored before the
        // request, so the log calls in the callback can read them.
        StatisticsManager.Instance.remain_Coin = UIDataManager.Instance.role.RoleInfo.Coin;
        StatisticsManager.Instance.remain_Gold = UIDataManager.Instance.role.RoleInfo.Diamond;
        StatisticsManager.Instance.CoinType = 6;
        StatisticsManager.Instance.GoldType = 1;
        // The loading indicator stays up until the server answers; the callback hides it.
        UITool.ShowLoading();
        Cmds1.GainTaskReward(vo._id, (data) =>
        {
            UITool.ShowLoading(false);
            // Taken before AddRewardData applies the result, so its Level and Leadership can be
            // compared with data.roleInfo. The level-up animation plays only when the response
            // carries role info with a different level.
            RoleInfo old = UIDataManager.Instance.role.RoleInfo;
            UIDataManager.Instance.AddRewardData(data, false,true);
                    
            if (data.roleInfo != null && data.roleInfo.Level != old.Level)
            {
                UITool.shengJi.AnitionGo(old.Level,data.roleInfo.Level,old.Leadership,data.roleInfo.Leadership);
            }
            UITool.ShowFloatMsg("任务领取成功", 2.0f);
            //log
            StatisticsManager.Instance.task_id = vo._id;
            StatisticsManager.Instance.LogTask();
            StatisticsManager.Instance.LogUserCoin();
            StatisticsManager.Instance.LogUserGold();
        });
        // Runs right after the request is sent, without waiting for the response.
        NewGuildManager.Instance.removeGuild(TaskView.Instance.cachedGO);
    }

    #region  疲劳

    /// <summary>
    /// Callback of the fatigue purchase prompt; false does nothing. On true it sends a purchase of
    /// the fatigue shop item by its config id and applies the rewards the server returns.
    /// </summary>
    public void BuyTili(bool Buy)
    {
        if (Buy)
        {
            UITool.ShowLoading();
            ShopConfig config = DataReader.GetShopConfig(BuyShopItemType.BuyFatigue.ToString());
            BuyData _data = new BuyData()
            {
                BuyShopItemType = config._id
            };
            Cmds1.BuyShopItem(_data, (param) =>
            {
                UIDataManager.Instance.AddRewardData(param,false,true);
                UITool.ShowLoading(false);
                UITool.ShowFloatMsg("购买成功", 2.0f);
            });
        }
    }
    #endregion    
    /// <summary>
    /// simpleVO is the cast list entry, and vo is the table config DataReader finds for it. Both
    /// are set before the base update runs.
    /// </summary>
    protected override void UpdateItemVO(object itemVO)
    {
        simpleVO = itemVO as TaskSimpleConfig;
        vo = DataReader.GetTaskTableConfig(simpleVO);
        base.UpdateItemVO(itemVO);
    }

    /// <summary>
    /// Does nothing while vo is null. The go-to button is hidden first and shown again below only
    /// for a Normal task.
    /// </summary>
    public override void Update()
    {
        if (vo!=null)
        {
            GoToBtn.SetActive(false);
            MyPermitType = vo.Taskpermit.PermitType;
            nameLabel.text = string.Format("{0}:{1}", vo.Name, vo.Describe);
            // Progress is current divided by target, with a target of zero or less treated as 1.
            // Current 3 of target 5 gives 0.6, and current 7 gives 1.4, which is not clamped here.
            taskBar.value = (float)simpleVO.CurrentCount / (float)(vo.Taskpermit.TargetNum <= 0 ? 1 : vo.Taskpermit.TargetNum);
            // For JjcRank the label shows the raw count, and the bar is target divided by current.
            // Target 10 with current 20 gives 0.5, and with current 5 it gives 2.0.
            if (vo.Taskpermit.PermitType == PermitType.JjcRank)
            {
                progressLabel.text = string.Format("{0}/{1}", simpleVO.CurrentCount, vo.Taskpermit.TargetNum);
                taskBar.value = (float)vo.Taskpermit.TargetNum / (float)simpleVO.CurrentCount;
            }
            else
            {
                // All other types cap the shown count at the target, so current 7 of target 5
                // reads 5/5.
                progressLabel.text = string.Format("{0}/{1}", simpleVO.CurrentCount > vo.Taskpermit.TargetNum ? vo.Taskpermit.TargetNum : simpleVO.CurrentCount, vo.Taskpermit.TargetNum);
            }
            // RewardIcon values 0 to 5 each pick a sprite. Any other value keeps the sprite name
            // already set.
            switch (vo.RewardIcon)
            {
                case 0:
                    iconSprite.spriteName = "task_debris";
                    break;
                case 1:
                    iconSprite.spriteName = "task_Jinbi";
                    break;
                case 2:
                    iconSprite.spriteName = "task_doubleGold";
                    break;
                case 3:
                    iconSprite.spriteName = "task_tiLi";
                    break;
                case 4:
                    iconSprite.spriteName = "task_card";
                    break;
                case 5:
                    iconSprite.spriteName = "task_wujiang";
                    break;

            }

            // Each reward slot shows only when its amount is positive. The card slot shows for any
            // card entry but gets no count. With an empty Reward, the slots keep their previous
            // state.
            if (!string.IsNullOrEmpty(vo.Reward))
            {
                RewardForShow rewardForShow = UIDataManager.Instance.GetRewardFromString(vo.Reward);

                goldReward.Show(rewardForShow.Diamond > 0);
                goldReward.SetCount(rewardForShow.Diamond);

                coinReward.Show(rewardForShow.Coin > 0);
                coinReward.SetCount(rewardForShow.Coin);

                expReward.Show(rewardForShow.Exp > 0);
                expReward.SetCount(rewardForShow.Exp);

                cardReward.Show(rewardForShow.CardDic.Count > 0);
            }
            // Asks the grid to lay out the reward slots again, because showing or hiding them
            // changes which children take up space.
            grid.repositionNow = true;
            // Normal shows the go-to button, NewFinish and Finish show the claim button, and
            // Rewarded shows the completed sprite. NewFinish and Finish leave the completed sprite
            // as it was.
            switch (simpleVO.IsFinish)
            {
                case TaskTypeEnuem.Normal:
                    stateSprite.cachedGameObject.SetActive(false);
                    GoToBtn.SetActive(true);
                    getBtn.SetActive(false);
                    break;
                case TaskTypeEnuem.NewFinish:
                case TaskTypeEnuem.Finish:
                    getBtn.SetActive(true);
                    GoToBtn.SetActive(false);
                    break;
                case TaskTypeEnuem.Rewarded:
                    stateSprite.cachedGameObject.SetActive(true);
                    getBtn.SetActive(false);
                    GoToBtn.SetActive(false);
                    break;
            }
        }
    }

    /// <summary>
    /// One reward slot in a row; its count label is the child Label_Count.
    /// </summary>
    class TaskRewardView : BaseView
    {
        private UILabel countLabel;

        public TaskRewardView(GameObject go)
            :base(go)
        {

        }
        protected override void InitStatic()
        {
            countLabel = mTrans.Find("Label_Count").GetComponent<UILabel>();
        }

        /// <summary>
        /// Counts of 10000 and up are shown in units of 万 using integer division: 9999 reads x9999,
        /// 15999 reads x1万 and 25000 reads x2万.
        /// </summary>
        public void SetCount(int count)
        {
            if (count < 10000)
            {
                countLabel.text = string.Format("x{0}",count);
            }
            else
            {
                countLabel.text = string.Format("x{0}万", count / 10000);
            }
        }
    }
}

/// <summary>
/// Mediator for the task panel. Instance points at the most recently constructed mediator, and the
/// panel sits on UIManager layer First.
/// </summary>
public class TaskMediator : BaseMediator
{
    public LimitIdEum LimitIdEum;
    public static TaskMediator Instance;
    public const string MEDIATOR_NAME = "TaskMediator";
    private TaskView view;
    /// <summary>
    /// After UpdateData this holds the role's own task dictionary, not a copy. Adding keys and
    /// sorting therefore change the role's data too.
    /// </summary>
    private Dictionary<int, List<TaskSimpleConfig>> currTasks;
    /// <summary>
    /// Passed to the view in Init; its default value is MainTask.
    /// </summary>
    private TaskView.Tab currTab;
    public TaskMediator() : base(MEDIATOR_NAME) 
    {
        Instance = this;
        _uiLayer = UIManager.Layer.First;
        currTasks = new Dictionary<int, List<TaskSimpleConfig>>();
    }

    /// <summary>
    /// Lists the four notifications that HandleNotification acts on.
    /// </summary>
    public override IList<string> ListNotificationInterests()
    {
        IList<string> list = new List<string>();
        list.Add(NotiConst.OPEN_TASK);
        list.Add(NotiConst.UPDATE_TASK);
        list.Add(NotiConst.ADD_MAINREWARD_GUILD);
        list.Add(NotiConst.ADD_FIGHT_GUILD);
        return list;
    }

    public override void HandleNotification(INotification notification)
    {
        
        switch (notification.Name)
        {
            case NotiConst.OPEN_TASK:
                OpenView();
                break;
            case NotiConst.UPDATE_TASK:
                // Refreshes only when the panel exists and is open, since Open does its own
                // refresh.
                if (view!=null&&isOpen)
                {
                    Update();
                }
                break;
            case NotiConst.ADD_MAINREWARD_GUILD:
                // Both guide notifications run the same addNewGuild, which needs the view's
                // GameObject.
                if (view != null)
                {
                    addNewGuild();
                }
                break;
            case NotiConst.ADD_FIGHT_GUILD:
                if (view != null)
                {
                    addNewGuild();
                }
                break;
        }
    }

    protected override void Init()
    {
        // The view is built from the Task panel found under the Center panel type, and it starts
        // on currTab.
        go = UITool.FindUIGameObject("Task", UITool.PanelType.Center);
        view = new TaskView(go);
        baseView = view;
        view.currTab = currTab;
        base.Init();
    }

    protected override void Open()
    {
        // Base open runs first, then Update pushes the role's current tasks into the panel.
        base.Open();
        Update();
    }

    /// <summary>
    /// 更新数据
    /// </summary>
    void UpdateData()
    {
        List<TaskSimpleConfig> temp = null;

        // Takes the role's task dictionary by reference, keyed by tab index.
        currTasks = UIDataManager.Instance.role.CurrTasks.CurrTaskList;

        // Makes sure each tab index from 0 to TabNum-1 has a list, so TaskView.SetTaskData can
        // index every tab without a missing key. A key already holding null is skipped.
        for (int i = 0; i < TaskView.TabNum; i++)
        {
            if (!currTasks.ContainsKey(i))
            {
                currTasks.Add(i,new List<TaskSimpleConfig>());
            }
            temp = currTasks[i];

            if (temp==null)
            {
                continue;
            }

            if (temp.Count>0)
            {
                // Sorts the list in place, which also reorders the role's list.
                temp.Sort(SortTaskByFinish);
            }    
        }
        
    }
    /// <summary>
    /// Orders by IsFinish, highest first: when a has the smaller value it returns 1, so a goes
    /// after b. If either item is null, or both share a status, it returns 0. List.Sort does not
    /// keep equal items in their original order.
    /// </summary>
    int SortTaskByFinish(TaskSimpleConfig a, TaskSimpleConfig b)
    {
        if (a!=null&&b!=null)
        {
            if (a.IsFinish<b.IsFinish)
            {
                return 1;
            }
            if (a.IsFinish > b.IsFinish)
            {
                return -1;
            }
        }
        return 0;
    }

    /// <summary>
    /// Data comes first, then the view, because SetTaskData needs the keys UpdateData adds.
    /// </summary>
    protected override void Update()
    {
        UpdateData();
        view.SetTaskData(currTasks);
    }

    protected override void AddEvent()
    {
        // The view's close button reports its GameObject name here.
        view.onClickBtn = OnClickBtn;
    }
    /// <summary>
    /// 点击btn
    /// </summary>
    void OnClickBtn(string btnName)
    {
        int BulvRoleLevel = UIDataManager.Instance.role.RoleInfo.Level;
        switch (btnName)
        {
            case "Btn_Close":
                Close();
                break;
        }
    }
	
    /// <summary>
    /// Handles a click on a task row. It does nothing when the row has no config or the task is not
    /// Normal; otherwise it opens a panel picked by permit type. Unlike the row's own go-to button,
    /// Fatigue opens the store's Prop tab here, and Win opens the battle panel without reading a
    /// level.
    /// </summary>
    private void OnClickTaskItem(BaseItem source)
    {
        TaskItem item = source as TaskItem;
        if (item.vo == null || item.simpleVO.IsFinish != TaskTypeEnuem.Normal)
        {
            return;
        }
        switch (item.vo.Taskpermit.PermitType)
        {
            case PermitType.UpgradeCard://强化
                PureMVC.Patterns.Facade.Instance.SendNotification(NotiConst.OPEN_CHARACTAR, CharactarView.Tab.Bag);
                break;
            case PermitType.Evolve://进化
                PureMVC.Patterns.Facade.Instance.SendNotification(NotiConst.OPEN_CHARACTAR, CharactarView.Tab.Bag);
                break;
            case PermitType.Win://赢1场
                PureMVC.Patterns.Facade.Instance.SendNotification(NotiConst.OPEN_BATTLE);
                break;
            case PermitType.AllWin://赢20场
                PureMVC.Patterns.Facade.Instance.SendNotification(NotiConst.OPEN_BATTLE);
                break;
            case PermitType.GetNewCard://获得一张新卡牌
                PureMVC.Patterns.Facade.Instance.SendNotification(NotiConst.OPEN_STORE, StoreView.Tab.GetCard);
                break;
            case PermitType.Charge://充值5次
                PureMVC.Patterns.Facade.Instance.SendNotification(NotiConst.OPEN_STORE, StoreView.Tab.Recharge);
                break;
			case PermitType.OneCharge://单次充值大于50
				PureMVC.Patterns.Facade.Instance.SendNotification(NotiConst.OPEN_STORE, StoreView.Tab.Recharge);
			        break;
            case PermitType.Fatigue:
                PureMVC.Patterns.Facade.Instance.SendNotification(NotiConst.OPEN_STORE, StoreView.Tab.Prop);
                break;
            case PermitType.WinCycle://大乱斗挑战
                PureMVC.Patterns.Facade.Instance.SendNotification(NotiConst.OPEN_DUP, DupView.Tab.TimeLimitDup);
                break;
            case PermitType.WinEnemy://强敌挑战
                PureMVC.Patterns.Facade.Instance.SendNotification(NotiConst.Open_Boss);
                break;
            case PermitType.WinToFloor://命令塔挑战
                PureMVC.Patterns.Facade.Instance.SendNotification(NotiConst.OPEN_DUP, DupView.Tab.PataDup);
                break;
            case PermitType.SkillUpdate://进化技能
                PureMVC.Patterns.Facade.Instance.SendNotification(NotiConst.OPEN_CHARACTAR, CharactarView.Tab.Bag);
                break;
            case PermitType.Combin://合成武将
                PureMVC.Patterns.Facade.Instance.SendNotification(NotiConst.OPEN_DEBRIS_BAG);
                break;
        }       
    }
    
    /// <summary>
    /// Adds the same guide to the task panel for either guide action, MAIN_Awards3 or Fighting1.
    /// For any other action it does nothing.
    /// </summary>
    private void addNewGuild()
    {
        if (NewGuildManager.Instance.GuideAction == NewGuildConfig.GuideAction.MAIN_Awards3)
        {
            NewGuildManager.Instance.addGuild(view.cachedGO, new Vector3(557.6f, -240.5f, 0), 1, 1.5f, 0);
            
        }
        else if (NewGuildManager.Instance.GuideAction == NewGuildConfig.GuideAction.Fighting1)
        {
            NewGuildManager.Instance.addGuild(view.cachedGO, new Vector3(557.6f, -240.5f, 0), 1, 1.5f, 0);
        }
    }
}
