/*
 * Lets the player pick one of up to four difficulty configs for the selected limited dungeon and
 * start its battle. Show sorts DataSource.SelectLitmitDup by level limit, binds it to the item
 * views and starts a once-a-second cooldown countdown. Clicks go through itemClik, which checks
 * level, cooldown and tries left before setting the battle mode and sending the map notification.
 * Hiding the panel stops the countdown.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using PureMVC.Patterns;

public class NewLitmitDupChoiceView : BaseView
{
    private const int TotalItem = 4;
    private List<LitmitDupChoiceItemView> items;
    private LitmitDupChoiceItemView lastItem;
    private ZhenConfig selectVo;

    public UILabel LeftNum;
    public UILabel LeftTime;
    public GameObject leftGameObj;

    public NewLitmitDupChoiceView(GameObject go)
        : base(go)
    {
        
    }

    GameObject closeBtn;
    protected override void InitStatic()
    {
        closeBtn = mTrans.Find("Button_Close").gameObject;
        items = new List<LitmitDupChoiceItemView>();

        // Item views item1 to item4 map to list indices 0 to 3.
        for (int i = 1; i < 5; i++)
        {
            LitmitDupChoiceItemView item = new LitmitDupChoiceItemView(mTrans.Find("Panel/item" + i).gameObject);
            item.onClick = itemClik;
            items.Add(item);
        }

        LeftNum = mTrans.Find("LeftNum/valueLab").GetComponent<UILabel>();
        LeftTime = mTrans.Find("LeftTime/valueLab").GetComponent<UILabel>();
        leftGameObj = mTrans.Find("LeftTime").gameObject;
    }

    protected override void AddEvent()
    {
        MouseClickEvent.Get(closeBtn).onClick = OnBtnClicked;
    }

    private void OnBtnClicked(GameObject source)
    {
        switch (source.name)
        {
            case "Button_Close":
                Show(false);
                break;
            default:
                break;
        }
    }

    void itemClik(LitmitDupChoiceItemView value)
    {
        if (value.VO != null)
        {
            if (value.VO.LevelLimit > UIDataManager.Instance.role.RoleInfo.Level)
            {
                UITool.ShowFloatMsg("该难度达到" + value.VO.LevelLimit + "级开放", 2);
                return;
            }

            if (UIDataManager.Instance.role.RoleInfo.FightZhenTiks.ContainsKey(value.VO.ZhenType))
            {
                // Server time is estimated by shifting the local clock by the recorded offset
                // between serverTicks and localTicks.
                serverTime = new DateTime(DateTime.UtcNow.Ticks - UIDataManager.Instance.localTicks + UIDataManager.Instance.serverTicks).ToLocalTime();
                // The stored ticks of the last fight for this ZhenType plus ZhenTimeSpan seconds
                // give the end of the cooldown. Any positive remainder blocks the challenge.
                day1 = new DateTime(UIDataManager.Instance.role.RoleInfo.FightZhenTiks[value.VO.ZhenType]).ToLocalTime().AddSeconds(value.VO.ZhenTimeSpan);
                tspan3 = day1 - serverTime;
                if (tspan3.TotalSeconds > 0)
                {
                    UITool.ShowFloatMsg("挑战时间冷却中，不可挑战", 2);
                    return;
                }
            }

            showChoiceDupInfo(value.VO);
            if (lastItem != null)
            {
                lastItem.select = false;
            }
            lastItem = value;
            selectVo = value.VO;
            value.select = true;
            // The config becomes the current enemy before the tries check, so it stays set even
            // when the check below rejects the click.
            DataSource.CurrentEnemyZhen = value.VO;

            if (DataSource.CurrentEnemyZhen.LastNum == 0)
            {
                UITool.ShowFloatMsg("挑战次数已经用完", 2);
                return;
            }

            if (DataSource.CurrentEnemyZhen.LevelLimit <= UIDataManager.Instance.role.RoleInfo.Level)
            {
                Show(false);
                GameManager.GAMEMODE = GameManager.GameMODE.LIMIT;
                SceneControl.Instance.battleType = SceneControl.BattleType.TimeLimitDup;
                Facade.Instance.SendNotification("OPEN_MAP_MESSAGE");
            }
            else
            {
                UITool.ShowFloatMsg("该副本要到" + DataSource.CurrentEnemyZhen.LevelLimit + "级开放", 2);
            }
        }
    }

    public override void Show(bool isShow)
    {
        base.Show(isShow);
        if (isShow)
        {
            // Sorts the shared list in place, so its first entry, which checkTime reads, has the
            // lowest level limit.
            DataSource.SelectLitmitDup.Sort(SortBylevel);
            showItem (DataSource.SelectLitmitDup);
        }
        else
        {
            // Stops the countdown so checkTime no longer runs while the panel is hidden.
            TimerMgr.Instance.RemoveCallBack(checkTime, TimerMgr.RepeatType.OneSecond);
        }
    }
    
    private void showItem(List<ZhenConfig> value)
    {
        if (value.Count == 0)
        {
            return;
        }
        // Only the first four configs get an item view.
        conut = value.Count;
        for (int i = 0; i < conut; i++)
        {
            if (i > 3)
            {
                return;
            }
            items[i].VO = value[i];
        }
        // The header shows the tries left of the first config, the one with the lowest level
        // limit.
        config = value[0];

        showChoiceDupInfo(config);
        checkTime();
        // checkTime runs once now so the label is correct before the first tick.
        TimerMgr.Instance.AddCallBack(checkTime, TimerMgr.RepeatType.OneSecond);
    }

    /// <summary>
    /// Sorts ascending by LevelLimit; equal limits or a null side compare as 0. List.Sort is not
    /// stable, so configs with equal limits may swap.
    /// </summary>
    static int SortBylevel(ZhenConfig a, ZhenConfig b)
    {
        if (a != null && b != null)
        {
            if (a.LevelLimit < b.LevelLimit)
                return -1;
            else if (a.LevelLimit > b.LevelLimit)
                return 1;
        }
        return 0;
    }

    private DateTime serverTime;
    private DateTime day1;
    private TimeSpan tspan3;
    private DateTime serverTime2;
    private DateTime day2;
    private int conut;
    private ZhenConfig config;
    void checkTime()
    {
        // The cooldown is read only from the first config's ZhenType.
        ZhenConfig value = DataSource.SelectLitmitDup[0];

        LeftTime.text = "00:00:00";
        leftGameObj.SetActive(false);

        // No recorded fight for this type means no cooldown, so the label stays hidden and the
        // timer stops.
        if (!UIDataManager.Instance.role.RoleInfo.FightZhenTiks.ContainsKey(value.ZhenType))
        {
            TimerMgr.Instance.RemoveCallBack(checkTime, TimerMgr.RepeatType.OneSecond);
            return;
        }
        serverTime2 = new DateTime(DateTime.UtcNow.Ticks - UIDataManager.Instance.localTicks + UIDataManager.Instance.serverTicks).ToLocalTime();
        day2 = new DateTime(UIDataManager.Instance.role.RoleInfo.FightZhenTiks[value.ZhenType]).ToLocalTime().AddSeconds(value.ZhenTimeSpan);
        tspan3 = day2 - serverTime2;
        // Negative spans format with a minus sign; for example, 5 seconds past the end gives
        // Seconds -5 and a "-05" field, and that sign is how expiry is detected below. A remainder
        // of exactly zero shows 00:00:00 and keeps ticking once more.
        LeftTime.text = string.Format("{0:00}:{1:00}:{2:00}", tspan3.Hours, tspan3.Minutes, tspan3.Seconds);

        leftGameObj.SetActive(true);

        if (LeftTime.text.IndexOf("-") != -1)
        {
            leftGameObj.SetActive(false);
            LeftTime.text = "00:00:00";
            TimerMgr.Instance.RemoveCallBack(checkTime, TimerMgr.RepeatType.OneSecond);
            return;
        }
    }

    private void showChoiceDupInfo(ZhenConfig config)
    {
        LeftNum.text = config.LastNum.ToString() + "次";
    }

    }
