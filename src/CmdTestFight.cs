/*
 * Runs automated server requests through a range of chapters and stages, one request chain per
 * stage. TestFight sets the start position and limits and registers Fight on TimerMgr's OneSecond
 * slot. Fight sends a fight request, then a three-star win, and takes itself off the timer.
 * WinCallback and GetRoleInfoCallback apply the reward and role info, advance the stage and
 * re-register Fight until the limits are passed. IsSending blocks a new run while a chain is out
 * and is cleared by a win or any error. TestEnemy separately defeats the first listed strong enemy
 * and refreshes role info.
 */
using PureMVC.Interfaces;
using PureMVC.Patterns;
using System.Collections.Generic;


public class CmdTestFight
{

    /// <summary>
    /// Created on the first read of Instance; the private constructor keeps this as the only
    /// instance.
    /// </summary>
    static CmdTestFight instance = null;
    /// <summary>
    /// Current 1-based position. The defaults for the limits below are overwritten on every
    /// TestFight call.
    /// </summary>
    int chapter = 1;
    int stage = 1;
    int MaxChapter = 9;
    int MaxStage = 8;
    /// <summary>
    /// Set true in Fight and cleared only by WinCallback or ErrorCallback; TestEnemy checks it but
    /// never sets it.
    /// </summary>
    bool IsSending = false;

    public static CmdTestFight Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new CmdTestFight();
            }
            return instance;
        }
    }

    private CmdTestFight()
    {
    }



    /// <summary>
    /// Advances one stage, wrapping to stage 1 of the next chapter past maxStage. Once chapter
    /// passes maxChapter it clamps to the last stage and returns false. With limits 9/8, chapter 3
    /// stage 8 becomes 4/1 and returns true, while 9/8 becomes 10/1, is clamped to 9/8 and returns
    /// false.
    /// </summary>
    bool AddStage(int maxChapter,int maxStage)
    {
        stage += 1;
        if (stage > maxStage)
        {
            stage = 1;
            chapter += 1;
        }

        if (chapter > maxChapter)
        {
            chapter = maxChapter;
            stage = maxStage;
            return false;
        }
        return true;
    }

    /// <summary>
    /// Does not fight at once; it only schedules Fight, so the first request goes out on the next
    /// timer tick. maxStage defaults to 8.
    /// </summary>
    public void TestFight(int initChapter, int initStage, int maxChapter, int maxStage = 8)
    {
        if (IsSending)
        {
            UITool.ShowFloatMsg("后台正在请求", 2.0f);
            return;
        }
        chapter = initChapter;
        stage = initStage;
        MaxChapter = maxChapter;
        MaxStage = maxStage;
        TimerMgr.Instance.AddCallBack(Fight, TimerMgr.RepeatType.OneSecond);
    }


    public void TestEnemy()
    {
        if (IsSending)
        {
            UITool.ShowFloatMsg("后台正在请求", 2.0f);
            return;
        }
        string content = string.Format("挑战强敌");
        UITool.ShowLoading(true, true, content);

        // Only the first enemy in the returned list is used, passing its id and its current health
        // truncated to int.
        Cmds1.GetEnemyList((List<StrongEnimyCreateConfig> callback) =>
        {
            if (callback != null && callback.Count > 0)
            {
                Cmds1.WinToEnemy(callback[0]._id, (int)callback[0].CurrHealth, 0, (RewardConfig reward) =>
                {
                    UIDataManager.Instance.AddRewardData(reward, false, false);
                    Cmds1.GetNewRoleInfo((RoleInfo roleinfo) =>
                    {
                        UIDataManager.Instance.role.RoleInfo = roleinfo;
                        Facade.Instance.SendNotification("UPDATE_ROLE_INFO");
                        UITool.ShowLoading(false, false, string.Empty);
                    }, null);
                }, ErrorCallback);
            }
            else
            {
                UITool.ShowLoading(false, true, string.Empty);
                UITool.ShowFloatMsg("没有强敌了", 2.0f);
            }
        }, ErrorCallback);

    }

    void Fight()
    {
        string content;

        // Chapters above 50 are labelled as elite chapters counted from 1, so chapter 53 shows as
        // elite chapter 3 while the request still sends 53.
        if (chapter > 50)
        {
            content = string.Format("正在挑战精英第{0}章 第{1}关", chapter - 50, stage);
        }
        else
        {
            content = string.Format("正在挑战第{0}章 第{1}关", chapter, stage);

        }
        UITool.ShowLoading(true, true, content);
        IsSending = true;
        Cmds1.Fight(chapter, stage, (FightCallBackConfig callback) =>
        {
            // The win reads the chapter and stage fields when the fight response arrives, not when
            // Fight was called, and always claims 3 stars.
            Cmds1.Win(new WinInfo { Stage = stage, Chapter = chapter, Star = 3 }, WinCallback, ErrorCallback);
        }, ErrorCallback);

        // Taken off the timer right after sending, so Fight does not fire again while this chain
        // is pending; GetRoleInfoCallback re-adds it.
        TimerMgr.Instance.RemoveCallBack(Fight, TimerMgr.RepeatType.OneSecond);
    }

    void WinCallback(RewardConfig reward)
    {
        IsSending = false;
        UIDataManager.Instance.AddRewardData(reward, false, false);       
        Cmds1.GetNewRoleInfo(GetRoleInfoCallback,null);

    }

    void GetRoleInfoCallback(RoleInfo roleinfo)
    {
        UIDataManager.Instance.role.RoleInfo = roleinfo;
        Facade.Instance.SendNotification("UPDATE_ROLE_INFO");

        TimerMgr.Instance.RemoveCallBack(Fight, TimerMgr.RepeatType.OneSecond);
     
        // The position advances and the next Fight is scheduled only after role info arrives; when
        // the range is used up, the loading overlay is closed instead.
        bool next = AddStage(MaxChapter, MaxStage);
        if (next)
        {
            TimerMgr.Instance.AddCallBack(Fight, TimerMgr.RepeatType.OneSecond);

        }
        else
        {
            UITool.ShowLoading(false, false, string.Empty);
        }
    }

    /// <summary>
    /// Any failed request stops the run: the flag clears so TestFight can start again, and Fight
    /// leaves the timer.
    /// </summary>
    void ErrorCallback(string result)
    {
        IsSending = false;
        TimerMgr.Instance.RemoveCallBack(Fight, TimerMgr.RepeatType.OneSecond);
    }
}
