/*
 * Mediator for the activity window. It opens, closes and refreshes the panel on three
 * notifications, loads the activity and seven-day lists from the server once and caches them, and
 * fills each tab lazily the first time its button is clicked. Init builds the panel, starts both
 * requests, and either renders the cached activity list or waits for the reply; AddEvent routes
 * the panel's button names into OnClickBtn. The render flags and cached lists are instance fields,
 * so they persist across openings of the same mediator, and the most recently constructed instance
 * is reachable through the static Instance.
 */
using System.Collections;
using System.Collections.Generic;
using PureMVC.Patterns;
using PureMVC.Interfaces;
using System;

public class NewActivityMediator : BaseMediator
{
    public const String MEDIATOR_NAME = "NewActivityMediator";
    public static NewActivityMediator Instance;
    NewActivityPanel view;
    public NewActivityPanel.NewActivityType currTab;


    bool isLoading;
    public List<ActivityConfig> activtyList;
    public List<SevenActivityListConfig> sevenActivityList;

    /////////////////////初始化标识////////////////////
    bool renderQiriList;
    bool renderTili;
    bool renderLeveliList;
    bool renderLeiJiList;


    /// <summary>
    /// Blocks a new slide while the previous 0.4 second tween runs; MoveCOmplete sets it back to
    /// true.
    /// </summary>
    bool movEnd = true;
    public NewActivityMediator()
        : base(MEDIATOR_NAME)
    {
        _uiLayer = UIManager.Layer.Second;
        Instance = this;
    }

    public override IList<string> ListNotificationInterests()
    {
        return new List<string>
        {
            "OPEN_NEWACTIVITY",
            "CLOSE_NEWACTIVITY",
            "UPDATA_NEWACTIVITY",

        };
    }
    public override void HandleNotification(INotification notification)
    {
        switch (notification.Name)
        {
            case "OPEN_NEWACTIVITY":
                {
                    OpenView();
                    // A null body selects tab 0, and any other body is unboxed to int; the
                    // first-punch content is then shown regardless of currTab.
                    currTab = (NewActivityPanel.NewActivityType)(notification.Body == null ? 0 : (int)notification.Body);
                    if (view != null)
                        view.showVipTapy(0);
                    break;
                }

            case "CLOSE_NEWACTIVITY":
                {
                    CloseView();
                    break;
                }
            case "UPDATA_NEWACTIVITY":
                {
                    //更新vip界面
                    if (view != null)
                    {
                        // Acts only when the panel exists, re-showing the first-punch content and
                        // asking that sub-view to reload.
                        currTab = (NewActivityPanel.NewActivityType)(notification.Body == null ? 0 : (int)notification.Body);
                        if (view != null)
                            view.showVipTapy(0);
                        view.newfirstPunch.upData();
                    }
                    break;
                }

        }
    }

    protected override void Init()
    {
        go = UITool.FindUIGameObject("NewActivity", UITool.PanelType.Center);

        baseView = view = new NewActivityPanel(go);


        base.Init();
        // The activity list is requested only while the cache is null; after that, the cached list
        // is rendered directly.
        if (activtyList == null)
        {
            Cmds1.GetActivityList(list => {
                activtyList = list;
                // An empty reply is still cached, so later openings skip both the request and this
                // message and render an empty list.
                if (activtyList.Count == 0)
                {
                    UITool.ShowFloatMsg("暂无活动", 2f);
                    return;
                }
                // Sorts newest OpenTime first, breaking ties by ascending _id; e.g. times 5 and 3
                // put 5 first, and equal times put _id 1 before _id 4.
                activtyList.Sort((a1, a2) => {
                    int com = -a1.OpenTime.CompareTo(a2.OpenTime);
                    if (com == 0) return a1._id.CompareTo(a2._id);
                    return com;
                });
                 view.creatActivity(activtyList);
            },null);
        }
        else
        {
            view.creatActivity(activtyList);
        }



        if (sevenActivityList == null)
        {
            // The seven-day list loads in the background; if the tab is opened before it arrives,
            // the tab is filled on a later open once the list is there.
            Cmds1.GetSevenActiveList(lists =>
            {
                sevenActivityList = lists;
            },null);
        }




    }



    protected override void AddEvent()
    {
        view.onClickBtn = OnClickBtn;
    }



    void OnClickBtn(string btnName)
    {
        switch (btnName)
        {
            case "Btn_Close":
                Close();
                break;
            case "Btn_firstPunch":
                view.showVipTapy(0);
                break;
            case "Btn_tili":
               
                    // Each tab is filled at most once, from the shared cached list filtered by
                    // Type.
                    if (!renderTili && activtyList != null)
                    {
                        renderTili = true;
                        view.InitTiliView();
                    }
                view.showVipTapy(1);
                break;
            case "Btn_level":
                 
                    if (!renderLeveliList && activtyList != null)
                    {
                        renderLeveliList = true;
                        view.newLevelbg.SetVOList(activtyList.FindAll(a => a.Type == 2));
                    }
                
                view.showVipTapy(2);
                break;
            case "Btn_leiji":
                    
                    if (!renderLeiJiList && activtyList != null)
                    {
                        renderLeiJiList = true;
                        view.newLeiJi.SetVOList(activtyList.FindAll(a => a.Type == 8));
                    }
                    view.showVipTapy(5);
                break;
            case "Btn_qiri":
               
                    // Filled once the seven-day list has arrived; setinfo(1) runs on every click
                    // whether or not the list was rendered.
                    if (!renderQiriList && sevenActivityList != null)
                    {
                        renderQiriList = true;
                        view.creatSeven(sevenActivityList);
                    }
                view.showVipTapy(3);
                view.newQiRi.setinfo(1);
                break;
            case "Btn_jihuoma":
                view.showVipTapy(4);
                break;

            #region 滑动
            case "Button_Left":
                if (!movEnd)
                    return;
                movEnd = false;
                // Moves the strip 450 units right, capped at -1.7; e.g. from -450.4 the target
                // -0.4 is above the cap, so it stops at -1.7.
                float _leftV = view.panel.transform.localPosition.x + 450 > -1.7f ? -1.7f : view.panel.transform.localPosition.x + 450;
                LeanTween.moveLocalX(view.panel, _leftV, 0.4f).onComplete = MoveCOmplete;
                // The clip offset is tweened to the negated target over the same 0.4 seconds, so
                // the clip window shifts opposite to the panel and stays in place on screen.
                LeanTween.value(view.panel, value, view.panel.GetComponent<UIPanel>().clipOffset.x, -_leftV, 0.4f);
                break;
            case "Button_Right":
                if (!movEnd)
                    return;
                movEnd = false;
                // Moves the strip 450 units left, floored at -450.4; e.g. from -1.7 the target
                // -451.7 is below the floor, so it stops at -450.4.
                float _rightV = view.panel.transform.localPosition.x - 450 < -450.4f ? -450.4f : view.panel.transform.localPosition.x - 450;
                LeanTween.moveLocalX(view.panel, _rightV, 0.4f).onComplete = MoveCOmplete;
                LeanTween.value(view.panel, value, view.panel.GetComponent<UIPanel>().clipOffset.x, -_rightV, 0.4f);
                break;
            #endregion

        }
    }



    /// <summary>
    /// LeanTween calls this on each step with the interpolated value, which is written to the x of
    /// the panel's clip offset.
    /// </summary>
    void value(float val)
    {
        view.panel.GetComponent<UIPanel>().clipOffset = new UnityEngine.Vector2(val, 0);
    }
    void MoveCOmplete()
    {
        movEnd = true;
    }

}
