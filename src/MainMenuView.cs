/*
 * Builds the six-button main menu panel and keeps one red-dot sprite per button. Clicks are
 * forwarded as the clicked object's name through onClickBtn. Each show reads the red dots from
 * MainSceneManager.HasNews keys 11 to 16, recomputes the task flag, then overwrites slots 0 and 5
 * from bag state.
 */
using System.Collections.Generic;
using UnityEngine;

public class MainMenuView : BasePanel
{
    /// <summary>
    /// Receives the clicked item's GameObject name, Item0 to Item5; while it is null, clicks are
    /// ignored.
    /// </summary>
    public StringDelegate onClickBtn;
    /// <summary>
    /// Must match the number of ItemN children under the Menu transform, because each index is
    /// looked up by name.
    /// </summary>
    int itemNum = 6;

    private List<GameObject> itemsGO;

    private Transform menuRoot;
    private TweenPosition tweenPos;

    private UILabel guideLabel;
    public GameObject tishi;
    public List<UISprite> tipsSprite;  //0 强化 1 任务 2活动 3好友 4装备 5熔炼

    public MainMenuView(GameObject go)
        : base(go)
    { }

    /// <summary>
    /// itemsGO and tipsSprite are filled in step, so index i in both lists belongs to ItemN with N
    /// equal to i.
    /// </summary>
    protected override void InitStatic()
    {
        tweenPos = mTrans.Find("X_panel/MoveRoot").GetComponent<TweenPosition>();
        menuRoot = mTrans.Find("X_panel/MoveRoot/DiZuo/Menu");
        itemsGO = new List<UnityEngine.GameObject>();
        tipsSprite = new List<UISprite>();
        for (int i = 0; i < itemNum; i++)
        {
            itemsGO.Add(menuRoot.Find("Item" + i).gameObject);
            tipsSprite.Add(itemsGO[i].transform.Find("Sprite_tips").GetComponent<UISprite>());
            MouseClickEvent.Get(itemsGO[i]).onClick = OnBtnClicked;
        }
    }

    void OnBtnClicked(GameObject source)
    {
        if (onClickBtn != null)
        {
            onClickBtn(source.name);
        }
    }

    /// <summary>
    /// Does nothing at all while the Fight level is current.
    /// </summary>
    public override void Show(bool isShow)
    {
        if (SceneControl.Instance.currLevel == "Fight")
        {
            return;
        }
        base.Show(isShow);

        if (isShow)
        {
            for (int i = 0; i < itemNum; i++)
            {
                UISprite item = tipsSprite[i];
                // Slot i reads news key 11 plus i; for example, slot 1 reads key 12, which
                // SetTaskData writes. A missing key hides the dot.
                if (MainSceneManager.HasNews.ContainsKey(11 + i) && MainSceneManager.HasNews[11 + i])
                {
                    item.alpha = 1;
                }else
                {
                    item.alpha = 0;
                }
            }

            if (UIDataManager.Instance.role.CurrTasks.CurrTaskList != null)
            {
                SetTaskData(UIDataManager.Instance.role.CurrTasks.CurrTaskList);
            }

            // These calls run after the loop, so bag state replaces whatever keys 11 and 16 set
            // for slots 0 and 5.
            ChangeTips();
            ChangeDebrisTips();
        }
    }

    /// <summary>
    /// 刷新进化的红点
    /// </summary>
    public void ChangeTips()
    {
        tipsSprite[0].alpha =  UIDataManager.Instance.GetHasEvoLeCard()? 1 : 0;
    }

    /// <summary>
    /// 刷新熔炼的红点
    /// </summary>
    public void ChangeDebrisTips()
    {
        tipsSprite[5].alpha = UIDataManager.Instance.GetHasDebrisCard() ? 1 : 0;
    }

    /// <summary>
    /// Keys 3 and 4 are skipped. Key 1 is skipped when a DailyTask limit exists and is 0 or less,
    /// and null lists are skipped too. NewFinish tasks are promoted to Finish in place, so they
    /// count from now on. For example, a key 2 list holding one NewFinish task becomes Finish and
    /// sets news key 12 to true. An empty dictionary sets it to false.
    /// </summary>
    public void SetTaskData(Dictionary<int, List<TaskSimpleConfig>> currTasks)
    {
        List<TaskSimpleConfig> taskList = new List<TaskSimpleConfig>();
        bool flag = false;
        foreach (KeyValuePair<int, List<TaskSimpleConfig>> item in currTasks)
        {
            if (currTasks.ContainsKey(3)&&item.Key == 3)
                continue;
            if (currTasks.ContainsKey(4)&&item.Key == 4)
                continue;
            if (item.Key == 1 && UIDataManager.Instance.role.LimitDic.ContainsKey(LimitIdEum.DailyTask) &&
                UIDataManager.Instance.role.LimitDic[LimitIdEum.DailyTask] <= 0)
            {
                continue;
            }
            taskList = currTasks[item.Key];
            if (taskList == null)
            {
                continue;
            }
            TaskSimpleConfig task;
            for (int i = 0, max = taskList.Count; i < max; i++)
            {
                 task = taskList[i];
                if (task.IsFinish == TaskTypeEnuem.NewFinish)
                {
                    TaskTableConfig taskInfo = DataReader.GetTaskTableConfig(task);
                    task.IsFinish = TaskTypeEnuem.Finish;
                }
                if ( task.IsFinish == TaskTypeEnuem.Finish)
                {
                    flag = true;
                }
            }
        }
        MainSceneManager.SetHasNews(12, flag);
    }
}
