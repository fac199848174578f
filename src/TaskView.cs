/*
 * Draws the task panel as one scrolling list per tab, TabNum of them, each filled with TaskItem
 * rows from a dictionary keyed by tab index. SetTaskData stores the dictionary, refills every list
 * and lights a tab's tip when it holds a Finish task. ShowTab makes only the chosen list visible.
 * Switching to the daily tab depends on the role's DailyTask limit flag, and the close button's
 * name goes out through onClickBtn.
 */
using UnityEngine;
using System.Collections.Generic;

public class TaskView : BasePanel
{
    public enum Tab
    {
        MainTask,//主线
        DayTask,//每日任务
        Achieve,//成就
        Designation,//称号
    }
    /// <summary>
    /// Only the first TabNum values of Tab get lists and buttons, so Achieve and Designation have
    /// none. InitStatic expects children named Tab/0, TabBtns/0 and so on, one per index.
    /// </summary>
    public const int TabNum = 2;

    public StringDelegate onClickBtn;

    private GameObject closeBtn;

    /// <summary>
    /// Set in InitStatic; TaskItem reads it to remove the guide from this panel.
    /// </summary>
    public static TaskView Instance;

    private Dictionary<Tab, UIToggle> tabToggle;
    private List<ClipView> tabList;

    private List<UISprite> tipsSprite;

    public Tab currTab
    {
        get;
        set;
    }

    /// <summary>
    /// Kept so ShowTab can refill the visible list without new data. It is null until the first
    /// SetTaskData call.
    /// </summary>
    private Dictionary<int,List<TaskSimpleConfig>> taskDicData;

    public TaskView(GameObject go)
        : base(go)
    {
	}

    protected override void InitStatic()
    {
        Instance = this;
        closeBtn = mTrans.Find("Btn_Close").gameObject;

        tabToggle = new Dictionary<Tab, UIToggle>();
        tabList = new List<ClipView>();

        tipsSprite = new List<UISprite>();

        for (int i = 0; i < TabNum; i++)
        {
            ClipView cv = new ClipView(mTrans.Find("Tab/"+i).gameObject);
            cv.createItem = CreateItem;
            cv.Padding = new Vector2(5, 5);
            cv.MaxPerLine = 1;//上下的排序
            tabList.Add(cv);

            Tab tab = (Tab)i;
            
            Transform goTab = mTrans.Find("TabBtns/" + i);
            UIToggle toggle = goTab.GetComponent<UIToggle>();
            UIChangeEvent.Add(toggle,ToggleTab,tab);
            tabToggle.Add(tab,toggle);

            

            tipsSprite.Add(goTab.Find("Sprite_tips").GetComponent<UISprite>());
            // Tips start hidden; SetTaskData sets their alpha later.
            tipsSprite[i].alpha = 0;

        }
	}

    private BaseItem CreateItem(GameObject itemGO, object itemVO)
    {
        TaskItem item = new TaskItem(itemGO, itemVO);
        return item;
    }

    protected override void AddEvent()
    {
        MouseClickEvent.Get(closeBtn).onClick = OnBtnClicked;
    }
    /// <summary>
    /// 切换tab至者tab
    /// </summary>
    void ToggleTab(object tab)
    {
        Tab nowTab = (Tab)tab;
        if (tabToggle[nowTab].value && currTab != nowTab)
        {
            if (nowTab == Tab.DayTask)
            {
                int flag = UIDataManager.Instance.role.LimitDic.ContainsKey(LimitIdEum.DailyTask) ? UIDataManager.Instance.role.LimitDic[LimitIdEum.DailyTask] : -1;

                //若flag == 0 则弹出没有开启的。-1这些情况，不知道会有啥情况
                if (flag <=0)
                {
                    UITool.ShowMsgBox(UIDataManager.Instance.GetRolLimitConfig(LimitIdEum.DailyTask).Discribe);
                    tabToggle[currTab].value = true;
                    return;
                }
                else
                {
                    if (flag == 1)
                    {
                        Cmds1.SetLimitOpen(LimitIdEum.DailyTask, null, null);
                    }
                }
            }
            ShowTab(nowTab, true);
        }
        
    }

    private void OnBtnClicked(GameObject source)
    {
        if (onClickBtn != null)
        {
            onClickBtn(source.name);
        }
    }

    public void SetTaskItemClickCallback(BaseItem.OnClick callback)
    {
        int count = tabList.Count;
        for (int i = 0; i < count;i++ )
        {
            tabList[i].onClickItem = callback;
            
        }
    }

    /// <summary>
    /// taskDic must hold keys 0 up to the tab count minus 1, or the lookup throws. A null list is
    /// passed to ResetAllItem as it is.
    /// </summary>
    public void SetTaskData(Dictionary<int, List<TaskSimpleConfig>> taskDic)
    {
        taskDicData = taskDic;

        int count = tabList.Count;
        for (int i = 0; i < count;i++ )
        {
            List<TaskSimpleConfig> list = taskDic[i];
            tabList[i].ResetAllItem(list);
            tipsSprite[i].alpha = CheckTipsShow(list) ? 1 : 0;
        }
    }
    /// <summary>
    /// 判断是否显示任务提示
    /// </summary>
    bool CheckTipsShow(List<TaskSimpleConfig> taskList)
    {
        if (taskList!=null)
        {
            int jlen = taskList.Count;
            for (int j = 0; j < jlen; j++)
            {
                if (taskList[j].IsFinish == TaskTypeEnuem.Finish)
                    return true;
            }
        }
        return false;
    }

    public override void Show(bool isShow)
    {
        base.Show(isShow);
        if (isShow)
        {
            ShowTab(currTab);
        }
    }

    /// <summary>
    /// toTop sets the shown list's ScrollValue to 0. Show passes false, so reopening the panel
    /// keeps the scroll position.
    /// </summary>
    public void ShowTab(Tab tab,bool toTop=false)
    {
        currTab = tab;

        int index = (int)tab;
        int count = tabList.Count;
        for (int i = 0; i < count; i++)
        {
            ClipView view = tabList[i];

            if (i == index)
            {
                view.Show(true);
                if (taskDicData!=null)
                {
                    List<TaskSimpleConfig> list = taskDicData[i];
                    view.ResetAllItem(list);
                }
                if (toTop)
                {
                    view.ScrollValue = 0;
                }
            }
            else
            {
                view.Show(false);
            }
        }
    }

    /// <summary>
    /// 任务排序
    /// </summary>
    int SortTaskByFinish(TaskSimpleConfig a, TaskSimpleConfig b)
    {
        if (a!=null&&b!=null)
        {
            if (a.IsFinish > b.IsFinish)
            {
                return -1;
            }
            else if (a.IsFinish == b.IsFinish)
            {
                if (int.Parse(a._id)>int.Parse(b._id))
                {
                    return -1;
                }
                if (int.Parse(a._id) < int.Parse(b._id))
                {
                    return 1;
                }
            }
            if (a.IsFinish < b.IsFinish)
            {
                return 1;
            }
        }
        return 0;
    }
}
