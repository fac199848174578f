/*
 * Drives the panel of the six shared neutral plots. Show fetches the plot list through
 * Cmds1.HandleCounryFiefList when none is cached or the last fetch is over ten minutes old.
 * setMyInformation then labels every slot, marks the one held by the current role and sums that
 * plot's hourly output with a bonus. Only the held plot can become harvestable, which
 * GetTimerHander rechecks each second through myIndex and myCountyFiefInfo. Clicking that plot
 * when ready harvests it, while any other click opens neutralMineView for the plot.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using PureMVC.Patterns;

public class NeutralTerritoryView : BaseView
{
    private static readonly int TotalItem = 6;
    private static readonly int GetSpan = 5;

    public StringDelegate onClickBtn;
    public NeutralMineView neutralMineView;
    List<TerritoryItem> items = new List<TerritoryItem>();
    private UILabel lab1;
    private UILabel lab2;
    private UILabel timeLab;
    private UISprite moneySprite;
    private GameObject item6;
    private CountyFiefConfig countyFiefConfig;
    /// <summary>
    /// Server time of the last list fetch, which Show compares against to decide on a refresh. It
    /// keeps its default value until GetData first answers.
    /// </summary>
    private DateTime dataServerTime;
    /// <summary>
    /// Record and 1-based plot number of the plot held by the current role. setMyInformation sets
    /// them and GetTimerHander reads them.
    /// </summary>
    private CountyFiefInfo myCountyFiefInfo;
    private int myIndex;

    public NeutralTerritoryView(GameObject go) : base(go)
    { }
    protected override void InitStatic()
    {
        lab1 = mTrans.Find("Yield/Label_1").GetComponent<UILabel>();
        moneySprite = lab1.cachedTransform.Find("Sprite").GetComponent<UISprite>();
        lab2 = mTrans.Find("Yield/Label_2").GetComponent<UILabel>();
        item6 = mTrans.Find("Sections/itemNeutral").gameObject;
        for (int i = 0; i < TotalItem; i++)
        {
            TerritoryItem terri = new TerritoryItem(mTrans.Find("Sections/item" + i).gameObject);
            MouseClickEvent.Get(terri.cachedGO).onClick = ItemClick;
            items.Add(terri);
        }
    }
    protected override void AddEvent()
    {
        MouseClickEvent.Get(item6).onClick = OnBtnClicked;
    }

    void ItemClick(GameObject souce)
    {
        //点击矿按钮
        int index = int.Parse(souce.name.Substring(4));
        // Example: slot item2 maps to list index 2 and plot key 3.
        int num = index + 1;
        TerritoryItem item = items[index];
        CountyFiefInfo countyFiefInfo = countyFiefConfig.CountyFiefInfoDic.ContainsKey(num) ? countyFiefConfig.CountyFiefInfoDic[num] : null;
        // In this class only GetTimerHander turns CanGet on, and only for the held plot, so a
        // harvest here always concerns that plot.
        if (item.CanGet)
        {
            UITool.ShowLoading(true, true, string.Empty);
            Cmds1.HandleCounryFiefHarvest(num, data =>
            {
                item.CanGet = false;
                UITool.ShowLoading(false, true, string.Empty);
                // The cached record updated here is the same object GetTimerHander reads for the
                // held plot, so the tip stays off for five more minutes.
                countyFiefInfo.HarvestTime = data.CurCountyFiefInfo.HarvestTime;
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
            neutralMineView.Show(num);
        }
    }

    void OnBtnClicked(GameObject source)
    {
        if (onClickBtn != null)
        {
            onClickBtn(source.name);
        }
    }


    public override void Show(bool isShow)
    {
        base.Show(isShow);
        if (isShow)
        {
            // A fresh list is fetched when no config exists or the last one was fetched more than
            // 10 minutes ago by server time; otherwise the slots keep their last drawn state.
            if (FengFieldData.Instance.countyFiefConfig == null)
            {
                GetData();
            }
            else
            {
                DateTime now = new DateTime(DateTime.UtcNow.Ticks - UIDataManager.Instance.localTicks + UIDataManager.Instance.serverTicks);
                TimeSpan t = now - dataServerTime;
                if (t.TotalMinutes > 10)
                {
                    GetData();
                }
            }
            // The held-plot timer is registered on every show, and it removes itself while no plot
            // is held.
            TimerMgr.Instance.AddCallBack(GetTimerHander, TimerMgr.RepeatType.OneSecond);

        }
    }

    private void GetData()
    {
        UITool.ShowLoading(true, true, string.Empty);
        Cmds1.HandleCounryFiefList(data =>
        {
            UITool.ShowLoading(false, true, string.Empty);
            // Records the last server stamp itself, not the shifted current time, as the fetch
            // time.
            dataServerTime = new DateTime(UIDataManager.Instance.serverTicks);
            FengFieldData.Instance.countyFiefConfig = data;
            setMyInformation(data, FengFieldData.Instance.per);
        });
    }

    public void setMyInformation(CountyFiefConfig config, double per)
    {
        countyFiefConfig = config;
        int privateCoin = 0;
        int privateGold = 0;
        int neutralGold = 0;
        // The flag is cleared first and set again only if a slot belongs to the current role, so
        // losing a plot resets it.
        FengFieldData.Instance.hasCountyFief = false;
        for (int i = 0; i < TotalItem; i++)
        {
            TerritoryItem item = items[i];
            int num = i + 1;
            NeutralFiefInfo neutralFief = DataReader.fiefConfig.NeutralFief[num];
            item.SetVO(neutralFief);
            // A plot counts as occupied only when it is in the dictionary with a non-empty
            // PlayerId. Its label from SetVO is then replaced by the level and the occupant's
            // name.
            if (config.CountyFiefInfoDic.ContainsKey(num) && !string.IsNullOrEmpty(config.CountyFiefInfoDic[num].PlayerId))
            {
                CountyFiefInfo countyFief = config.CountyFiefInfoDic[num];
                item.levelLab.text = "Lv." + countyFief.Level.ToString() +" "+ countyFief.Name;
                if (countyFief.PlayerId == UIDataManager.Instance.role._id)
                {
                    item.levelLab.text = "[aaff00]Lv." + countyFief.Level.ToString() + " " + countyFief.Name + "[-]";
                    FengFieldData.Instance.hasCountyFief = true;
                    myCountyFiefInfo = countyFief;
                    myIndex = num;
                    TimerMgr.Instance.AddCallBack(GetTimerHander, TimerMgr.RepeatType.OneSecond);

                    // Only the held plot adds output, and it is not capped here. Type 0 goes to
                    // coin, and types 1 and 2 go to gold.
                    switch (neutralFief.Type)
                    {
                        case 0:
                            privateCoin = privateCoin + neutralFief.Production;
                            break;
                        case 1:
                        case 2:
                            privateGold = privateGold + neutralFief.Production;
                            break;
                    }
                }
                else
                {
                    item.CanGet = false;
                }
            }
            else
            {
                //设置为不能获取资源
                item.levelLab.text = "无人占领";
                item.CanGet = false;
            }
        }
        // The bonus rounds up as in the private panel. For example, 40 gold with per 0.1 gives 4,
        // so 44 is shown.
        privateCoin = privateCoin + Convert.ToInt32(Math.Ceiling(privateCoin * per));
        lab1.text = privateCoin.ToString() + "/小时";
        privateGold = privateGold + Convert.ToInt32(Math.Ceiling(privateGold * per));
        lab2.text = privateGold.ToString() + "/小时";

    }

    public void RemoveTimer()
    {
        TimerMgr.Instance.RemoveCallBack(GetTimerHander, TimerMgr.RepeatType.OneSecond);
    }

    void GetTimerHander()
    {
        if (FengFieldData.Instance.hasCountyFief == false)
        {
            RemoveTimer();
            return;
        }
        DateTime date1 = new DateTime(DateTime.UtcNow.Ticks - UIDataManager.Instance.localTicks + UIDataManager.Instance.serverTicks);
        DateTime currTime = date1.ToLocalTime();

        // myIndex is 1-based. Harvest becomes possible 5 minutes after the held plot's
        // HarvestTime.
        TerritoryItem item = items[myIndex - 1];
        TimeSpan timeSpan = currTime - myCountyFiefInfo.HarvestTime;
        item.CanGet = timeSpan.TotalMinutes >= 5;
    }
}
