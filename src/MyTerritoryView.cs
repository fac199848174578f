/*
 * Drives the panel of the player's six private plots. setMyInformation takes a RoleFiefConfig,
 * fills each TerritoryItem with its level and static plot data, totals hourly coin and gold output
 * with a bonus fraction, and starts per-second timers. Clicking a plot harvests it through
 * Cmds1.HandleRoleFiefHarvest when its CanGet flag is set and it has server data; otherwise the
 * plot goes to managementView.showConfig. GetTimerHander rechecks CanGet every second from each
 * plot's HarvestTime, and timerHander updates the countdown label while protection is on. All of
 * these read the roleFiefconfig field, so setMyInformation must run first, and RemoveTimer
 * unregisters both timers.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using PureMVC.Patterns;

public class MyTerritoryView : BaseView
{
    private static readonly int TotalItem = 6;
    public const int GetSpan = 5;

    /// <summary>
    /// Called with the clicked object's name, which is itemMy, Button_Plunder or Button_Revencge:
    /// the last segments of the paths found in InitStatic.
    /// </summary>
    public StringDelegate onClickBtn;
    public ManagementView managementView;

    List<TerritoryItem> items = new List<TerritoryItem>();
    private UILabel lab1;
    private UILabel lab2;
    private UILabel time;
    private UILabel CostLab;
    private GameObject item6;
    private UILabel lab_1;
    private UILabel lab_2;
    private UILabel labNum;

    private GameObject ruleGO;
    private GameObject ruleCloseBtn;
    private GameObject ruleBtn;

    private GameObject plunderBtn;
    private GameObject revencgeBtn;
    private RoleFiefConfig roleFiefconfig;
    private ShopConfig bagGridProp;
    public MyTerritoryView(GameObject go) : base(go)
    {
        // The shop entry is loaded once per view, and setMyInformation later calls GetCostByTimes
        // on it.
        bagGridProp = DataReader.GetShopConfig(BuyShopItemType.FiefCostCoin.ToString());
    }
    protected override void InitStatic()
    {
        lab1 = mTrans.Find("Yield/Label_1").GetComponent<UILabel>();
        lab2 = mTrans.Find("Yield/Label_2").GetComponent<UILabel>();
        time = mTrans.Find("Time/Label").GetComponent<UILabel>();
        CostLab = mTrans.Find("CostLab/Cost").GetComponent<UILabel>();
        for (int i = 0; i < TotalItem; i++)
        {
            // Slot objects are named item0 to item5, and ItemClick parses the digits after the
            // four-letter prefix, so renaming them in the scene breaks the index.
            TerritoryItem terri = new TerritoryItem(mTrans.Find("Sections/item" + i).gameObject);
            MouseClickEvent.Get(terri.cachedGO).onClick = ItemClick;
            items.Add(terri);
        }
        lab_1 = mTrans.Find("Yield/Label_1").GetComponent<UILabel>();
        lab_2 = mTrans.Find("Yield/Label_2").GetComponent<UILabel>();
        item6 = mTrans.Find("Sections/itemMy").gameObject;
        plunderBtn = mTrans.Find("Button_Plunder").gameObject;
        revencgeBtn = mTrans.Find("Button_Revencge").gameObject;
        ruleBtn = mTrans.Find("Button_Rule").gameObject;
        ruleGO = mTrans.Find("Rule").gameObject;
        ruleCloseBtn = mTrans.Find("Rule/Btn_Close").gameObject;
    }
    protected override void AddEvent()
    {
        MouseClickEvent.Get(item6).onClick = OnBtnClicked;
        MouseClickEvent.Get(plunderBtn).onClick = OnBtnClicked;
        MouseClickEvent.Get(revencgeBtn).onClick = OnBtnClicked;

        MouseClickEvent.Get(ruleBtn).onClick = ClickShowRule;
        MouseClickEvent.Get(ruleCloseBtn).onClick = ClickRuleClose;
    }

    void ClickShowRule(GameObject source)
    {
        NGUITools.SetActiveSelf(ruleGO, true);
    }

    void ClickRuleClose(GameObject source)
    {
        NGUITools.SetActiveSelf(ruleGO, false);
    }

    void OnBtnClicked(GameObject source)
    {
        if (onClickBtn != null)
        {
            onClickBtn(source.name);
        }
    }

    /// <summary>
    /// Returns the bonus fraction from the society science entry matched by name. The player's
    /// level for that entry is read from SociatyScience by the entry's _id and then used as an
    /// index into SociatyParame. The result is 0 when the society data or the entry is missing.
    /// </summary>
    private double getPer()
    {
        double per = 0;
        if (UIDataManager.Instance.sociatyConfig != null && UIDataManager.Instance.sociatyConfig.SociatyScience!=null)
        {
            SociatyScienceConfig jhzzConfig = DataReader.SociatyScienceConfigs.Find(a => a.Name == "精耕细作");
            if (jhzzConfig != null)
            {
                int level = UIDataManager.Instance.sociatyConfig.SociatyScience[jhzzConfig._id];
                per = jhzzConfig.SociatyParame[level].Per;
            }
        }
        return per;
    }

    void ItemClick(GameObject souce)
    {
        // Example: a click on item3 gives list index 3 and plot number 4, because plot keys start
        // at 1.
        int index = int.Parse(souce.name.Substring(4));
        TerritoryItem item = items[index];
        int num = index + 1;
        // Reads roleFiefconfig, so setMyInformation must run before any slot can be clicked.
        // A plot missing from the dictionary opens its detail as level 0.
        RoleFiefInfo roleFief = null;
        if (roleFiefconfig.RoleFiefInfoDic != null)
        {
            roleFiefconfig.RoleFiefInfoDic.TryGetValue(num, out roleFief);
        }
        // A plot is harvested only when the timers have flagged it CanGet and it is present in the
        // dictionary; in every other case its detail view opens.
        if (item.CanGet && roleFief != null)
        {
            UITool.ShowLoading(true, true, string.Empty);
            Cmds1.HandleRoleFiefHarvest(num, data =>
            {
                UITool.ShowLoading(false, true, string.Empty);
                // The reply's HarvestTime is written back into the cached RoleFiefInfo, so
                // GetTimerHander keeps CanGet off for the next five minutes.
                item.CanGet = false;
                roleFief.HarvestTime = data.CurRoleFiefInfo.HarvestTime;
                // Only the first positive amount among coin, diamond and animal material is added
                // to the role and announced. UPDATE_ROLE_INFO is sent in every case.
                if (data.HarvestCoin > 0)
                {
                    UIDataManager.Instance.role.RoleInfo.Coin += data.HarvestCoin;
                    UITool.ShowFloatMsg(string.Concat("收获了", data.HarvestCoin.ToString(), "金币"), 2);
                }
                else if (data.HarvestDiamond > 0)
                {
                    UIDataManager.Instance.role.RoleInfo.Diamond += data.HarvestDiamond;
                    UITool.ShowFloatMsg(string.Concat("收获了", data.HarvestDiamond.ToString(), "元宝"), 2);
                }
                else if (data.HarvestAnimal > 0)
                {
                    UIDataManager.Instance.role.RoleInfo.AnimalMaterial += data.HarvestAnimal;
                    UITool.ShowFloatMsg(string.Concat("收获了", data.HarvestAnimal.ToString(), "个神兽材料"), 2);
                }
                Facade.Instance.SendNotification("UPDATE_ROLE_INFO");
            });
        }
        else
        {
            managementView.showConfig(roleFief, num);
        }
    }

    public void setMyInformation(RoleFiefConfig config, double per)
    {
        roleFiefconfig = config;
        int privateCoin = 0;
        int privateGold = 0;
        int neutralGold = 0;
        // Plots missing from the dictionary are skipped, so their TerritoryItem keeps the level
        // and CanGet it had before.
        for (int i = 0; i < TotalItem; i++)
        {
            int level = 0;
            int num = i + 1;
            double date = 0;
            if (config.RoleFiefInfoDic != null && config.RoleFiefInfoDic.ContainsKey(num))
            {
                RoleFiefInfo roleFief = roleFiefconfig.RoleFiefInfoDic[num];
                level = roleFief.Leve;
                // Static data is indexed first by plot number and then by level, so the server's
                // level must exist in the table for that plot.
                PrivateFiefInfo privateFief = DataReader.fiefConfig.PrivateFief[num][level];
                // Server time is estimated as local UTC now, shifted by the server ticks minus the
                // local ticks recorded earlier. For example, a server stamp of 1000 s, a local
                // stamp of 400 s and a local now of 460 s give 1060 s. ToLocalTime treats the
                // unspecified-kind result as UTC before it is compared with HarvestTime.
                DateTime date1 = new DateTime(DateTime.UtcNow.Ticks - UIDataManager.Instance.localTicks + UIDataManager.Instance.serverTicks);
                DateTime currTime = date1.ToLocalTime();
                TimeSpan timeSpan = currTime - roleFief.HarvestTime;
                date = timeSpan.TotalMinutes;
                // Type 0 adds to the coin total and types 1 and 2 add to the gold total, each
                // capped at ProductionLimit. Any other type adds nothing.
                switch (privateFief.Type)
                {
                    case 0:
                        int production = privateFief.Production;
                        if (production > privateFief.ProductionLimit)
                        {
                            production = privateFief.ProductionLimit;
                        }
                        privateCoin = privateCoin + production;
                        break;
                    case 1:
                    case 2:
                        int num1 = privateFief.Production;
                        if (num1 > privateFief.ProductionLimit)
                        {
                            num1 = privateFief.ProductionLimit;
                        }
                        privateGold = privateGold + num1;
                        break;
                }
                TerritoryItem item = items[i];
                item.level = level;
                // A plot is harvestable only when at least 5 minutes have passed since HarvestTime
                // and its level is 1 or higher. level is assigned before SetVO because SetVO
                // writes it into the label.
                item.CanGet = date >= 5 && level > 0;
                item.SetVO(privateFief);
            }
        }
        // The cost shown is looked up by roleFiefconfig.Num in the shop entry loaded in the
        // constructor.
        CostLab.text = bagGridProp.GetCostByTimes(roleFiefconfig.Num).ToString();
        // The bonus is rounded up. For example, 125 coin with per 0.05 gives 6.25, which becomes
        // 7, so 132 is shown.
        privateCoin = privateCoin + Convert.ToInt32(Math.Ceiling(privateCoin * per));

        lab_1.text = privateCoin.ToString() + "/小时";
        privateGold = privateGold + Convert.ToInt32(Math.Ceiling(privateGold * per));
        lab_2.text = privateGold.ToString() + "/小时";
        AddTimer();
    }

    private void timerHander()
    {
        DateTime date1 = new DateTime(DateTime.UtcNow.Ticks - UIDataManager.Instance.localTicks + UIDataManager.Instance.serverTicks);
        DateTime currTime = date1.ToLocalTime();
        // Shows now minus LastPlunder as hh:mm:ss and unregisters itself once that span is zero or
        // negative.
        TimeSpan timeSpan = currTime - FengFieldData.Instance.myRoleFiefConfig.LastPlunder;
        time.text = string.Format("{0:00}:{1:00}:{2:00}", timeSpan.Hours, timeSpan.Minutes, timeSpan.Seconds);
        if (timeSpan.TotalSeconds <= 0)
        {
            TimerMgr.Instance.RemoveCallBack(timerHander, TimerMgr.RepeatType.OneSecond);
        }
    }

    void GetTimerHander()
    {
        DateTime date1 = new DateTime(DateTime.UtcNow.Ticks - UIDataManager.Instance.localTicks + UIDataManager.Instance.serverTicks);
        DateTime currTime = date1.ToLocalTime();
        int index = 0;
        // Recomputes CanGet each second for every plot in the dictionary, using the level stored
        // by setMyInformation. Keys must be 1 to 6 to map onto items.
        foreach (KeyValuePair<int, RoleFiefInfo> iter in roleFiefconfig.RoleFiefInfoDic)
        {
            index = iter.Key;
            TerritoryItem item = items[index - 1];
            TimeSpan timeSpan = currTime - iter.Value.HarvestTime;
            item.CanGet = timeSpan.TotalMinutes >= 5 && item.level > 0;
        }
    }

    public void AddTimer()
    {
        // The countdown runs only while the config reports protection; otherwise the label is set
        // to zeros once and left as is.
        if(roleFiefconfig != null && roleFiefconfig.IsProtect)
        {
            TimerMgr.Instance.AddCallBack(timerHander, TimerMgr.RepeatType.OneSecond);
        }
        else
        {
            time.text = string.Format("{0:00}:{1:00}:{2:00}", 0, 0, 0);
        }
        // GetTimerHander is registered whether or not protection is on. RemoveTimer takes off both
        // callbacks.
        TimerMgr.Instance.AddCallBack(GetTimerHander, TimerMgr.RepeatType.OneSecond);
    }

    public void RemoveTimer()
    {
        TimerMgr.Instance.RemoveCallBack(GetTimerHander, TimerMgr.RepeatType.OneSecond);
        TimerMgr.Instance.RemoveCallBack(timerHander, TimerMgr.RepeatType.OneSecond);
    }
}
