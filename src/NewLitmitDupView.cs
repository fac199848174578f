/*
 * Main limited dungeon panel with three entries. Show makes sure the stage clear record and the
 * grouped config lists are loaded, then binds each group to an item view; the groups are cached in
 * UIDataManager.litmitDupList. A channel click stores the chosen group in
 * DataSource.SelectLitmitDup and opens the difficulty picker. A question click opens the help view
 * for that group.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class NewLitmitDupView : BaseView
{
    private const int TotalItem = 3;

    /// <summary>
    /// The values are the Chapter numbers used to pick out the coin and kuangbao configs.
    /// </summary>
    public enum Tab : int
    {
        COIN = 150,
        KuangBao = 151,
        JiangHun = 152

    }
    public ObjectDelegate onClickJoinBtn;
    public NewLitmitDupInfoView infoView;
	public NewLitmitDupChoiceView newLitmitDupChoiceView;
	private List<NewLitmitDupItemView> items;
	int selectTap;
	public NewLitmitDupView(GameObject go) : base(go)
	{
       
	}

    protected override void InitStatic()
    {
        newLitmitDupChoiceView = new NewLitmitDupChoiceView(mTrans.Find("LimitDupLvChoice").gameObject);

        items = new List<NewLitmitDupItemView>();
        for (int i = 1; i < 4; i++)
        {
            NewLitmitDupItemView item = new NewLitmitDupItemView(mTrans.Find("Panel/item" + i).gameObject);
            item.onChannelClick = itemChanelClik;
            item.onQustionClick = itemQustionClik;
            items.Add(item);
        }

        infoView = new NewLitmitDupInfoView(mTrans.Find("LitmitDupInfo").gameObject);
    }

	void itemChanelClik(NewLitmitDupItemView value){
        // IndexOf compares list references in the cached groups, which gives 0, 1 or 2 in the
        // order the groups were added.
        selectTap = UIDataManager.Instance.litmitDupList.IndexOf(value.VO);

        // Tries left are read from the first config of the group.
        if (value.VO[0].LastNum == 0)
        {
            UITool.ShowFloatMsg("挑战次数已经用完", 2);
            return;
        }

        if (value.state == NewLitmitDupItemView.ChannelTab.NOT)
        {
             UITool.ShowFloatMsg("开放时间未到", 2);
             return;
        }
        DataSource.SelectLitmitDup = value.VO;
        newLitmitDupChoiceView.Show(true);
	}

	void itemQustionClik(NewLitmitDupItemView value){
        selectTap = UIDataManager.Instance.litmitDupList.IndexOf(value.VO);
        infoView.Show(true);
        infoView.SetInfo(value.VO, selectTap);
	}

	public override void Show(bool isShow)
	{
        base.Show(isShow);
		if (isShow) {
            // The help popup closes whenever the panel reopens.
            infoView.Show(false);
            if (UIDataManager.Instance.stageClearRecord == null)
            {
                // The day's role refresh (HeartChek) drops the clear record; fetch it before the counts are read.
                Cmds1.GetMapStarList(param => { UIDataManager.Instance.stageClearRecord = param; Show(true); });
                // The callback runs Show(true) again once the record arrives, so the steps below
                // see it set.
                return;
            }
            if (UIDataManager.Instance.litmitDupList == null)
            {
                UITool.ShowLoading(true);
                DataReader.ReadActivityStageInfoList((List<ZhenConfig> list) =>
                {
                    UITool.ShowLoading(false);
                    if (list == null)
                    {
                        return;
                    }
                    for (int i = 0, imax = list.Count; i < imax; i++)
                    {
                        ZhenConfig vo = list[i];
                        StageClearRecordConfig src = UIDataManager.Instance.stageClearRecord;
                        // Tries left come from the clear record by chapter and stage; they are
                        // filled only when the list is first loaded.
                        vo.LastNum = src.GetTimesByCS(vo.Chapter, vo.Stage);
                    }
                    UIDataManager.Instance.activityDupList = list;
                    List<List<ZhenConfig>> typeList = new List<List<ZhenConfig>>();
                    List<ZhenConfig> coinList = list.FindAll(aa => { return aa.Chapter == (int)Tab.COIN; });
                    List<ZhenConfig> kbList = list.FindAll(aa => { return aa.Chapter == (int)Tab.KuangBao; });
                    DateTime serverTime = new DateTime(DateTime.UtcNow.Ticks - UIDataManager.Instance.localTicks + UIDataManager.Instance.serverTicks);
                    // The jianghun group is chosen by the server's day of the month: days 1 to 7
                    // match "a", 8 to 14 "b", 15 to 21 "c", and later days "d". For example, day
                    // 16 keeps configs whose Cyclest contains "c". The match is a substring check.
                    List<ZhenConfig> jhList = list.FindAll(aa => { return aa.Cyclest.Contains(serverTime.Day <= 7 ? "a" : (serverTime.Day > 7 && serverTime.Day <= 14 ? "b" : (serverTime.Day > 14 && serverTime.Day <= 21 ? "c" : "d"))); });//当前周期副本给筛选出来
                    // The group order coin, kuangbao, jianghun fixes which of item1 to item3 shows
                    // each group and which help text index applies.
                    typeList.Add(coinList);
                    typeList.Add(kbList);
                    typeList.Add(jhList);//多添加一个当前周期副本
                    showItem(typeList);
                    // Once cached, later Show calls skip the load and bind straight from this
                    // list.
                    UIDataManager.Instance.litmitDupList = typeList;
                });
            }
            else
            {
				showItem (UIDataManager.Instance.litmitDupList);
            }
		}
        
	}

    private void showItem(List<List<ZhenConfig>> value)
    {

        // The counter is imax, running from 0 while it is below the group count. Groups past index
        // 2 are dropped because only three item views exist.
        for (int i = value.Count, imax = 0; imax < i; imax++)
        {
            if (imax > 2)
            {
                return;
            }
            items[imax].VO = value[imax];
        }
    }
}
