/*
 * One task row of the seven-day activity. Update picks the claimed, expired or claimable look by
 * comparing the role's SevenTask.TaskDay with the selected day. The click handler runs a bag
 * check, then checks the claim date and the task status before it requests the reward. The
 * selected day is not kept per item; day is reread from UIDataManager.Instance.qiRiDay on every
 * Update and every click.
 */
using System;
using UnityEngine;

public class NewSevenItem : BaseItem
{
    /// <summary>
    /// This field is public, but this class overwrites it from qiRiDay before each use.
    /// </summary>
    public int day;

    private SevenActivity vo;

    public string _id;
   

    public UILabel Label_level;

    //领取按钮
    GameObject getBtn;

    //已领取
    UISprite yiSprite;

    //过期
    UISprite gqSprite;

    private RewardSlotView rewardView;
    private RewardForShow reward;

    public NewSevenItem(GameObject go, object itemVO)
        :base(go, itemVO)
    {

    }
    protected override void InitStatic()
    {
        Label_level = mTrans.Find("Label").GetComponent<UILabel>();
        getBtn = mTrans.Find("Button").gameObject;
        yiSprite = mTrans.Find("sp_yijing").GetComponent<UISprite>();
        gqSprite = mTrans.Find("sp_yiguoqi").GetComponent<UISprite>();
        rewardView = new RewardSlotView(mTrans.Find("Rewards").gameObject);
    }

    protected override void AddEvent()
    {
        MouseClickEvent.Get(getBtn).onClick = OnBtnClicked;
    }

    private void OnBtnClicked(GameObject source)
    {
        if (UITool.CheckBagFull(2))
        {
            return;
        }

        // Estimates server time as local UTC ticks minus localTicks plus serverTicks. That is
        // serverTicks advanced by the local time elapsed since localTicks was taken, then
        // converted to local time.
        DateTime nowTime = (new System.DateTime(System.DateTime.UtcNow.Ticks - UIDataManager.Instance.localTicks + UIDataManager.Instance.serverTicks)).ToLocalTime();
        DateTime creatTime = (new System.DateTime(UIDataManager.Instance.role.CreateDate)).ToLocalTime();
        // Only dates are compared, so 23:00 on the creation day and 01:00 the next day give
        // ts.Days of 1.
        TimeSpan ts = nowTime.Date - creatTime.Date;

        day = UIDataManager.Instance.qiRiDay;

        // Together with the check below, claiming is allowed only on calendar day number day. For
        // day 3, ts.Days above 2 counts as expired and below 2 as too early, so only ts.Days of 2
        // passes.
        if (ts.Days > day-1)
        {
            UITool.ShowFloatMsg("任务已过期", 2f);
            return;
        }

        if (nowTime.Date < creatTime.AddDays(day - 1).Date)
        {
            UITool.ShowFloatMsg("未到领取时间", 2f);
            return;
        }

        TaskSimpleConfig configTask = UIDataManager.Instance.role.SevenTask.GetTaskByIndex(vo.Index);
        // Any status other than NoFinish goes on to the request.
        if (configTask.IsFinish == TaskTypeEnuem.NoFinish)
        {
            UITool.ShowFloatMsg("任务未完成", 2f);
            
            return;
        }

        //统计钻石       
        StatisticsManager.Instance.remain_Gold = UIDataManager.Instance.role.RoleInfo.Diamond;
        StatisticsManager.Instance.GoldType = 6;
        

        UITool.ShowLoading(true, true);

        Log.Fatlin(string.Format("qiri:  day:{0},index:{1}", day, vo.Index));

        Cmds1.GetSevenAcitivtyReward(day, vo.Index, (RewardConfig list) =>
        {
            UITool.ShowLoading(false, true);
            UIDataManager.Instance.AddRewardData(list, false);
            UITool.ShowFloatMsg("奖励领取成功", 2f);
            // The button is hidden and the claimed sprite shown directly, with no Update call; the
            // local task status is marked as rewarded.
            configTask.IsFinish = TaskTypeEnuem.Rewarded;
            NGUITools.SetActive(getBtn, false);
            yiSprite.alpha = 1f;
            StatisticsManager.Instance.LogUserGold();
        });
    }
    protected override void UpdateItemVO(object itemVO)
    {
        vo = itemVO as SevenActivity;
        if (vo != null)
        {
            reward = UIDataManager.Instance.GetRewardFromString(vo.rewardStr); 
        }
        base.UpdateItemVO(itemVO);
    }


    public override void Update()
    {

        if (vo != null)
        {           
            Label_level.text =  vo.Title; 
            rewardView.SetVO(reward);
            day = UIDataManager.Instance.qiRiDay;
            // On the current day, the task status decides between the claimed look and the button;
            // a status outside the four listed leaves the widgets as they were. Past days show the
            // expired sprite. Future days show the button, and the click handler then rejects the
            // click as too early.
            if (UIDataManager.Instance.role.SevenTask.TaskDay == day)
            {
                TaskTypeEnuem taskType = UIDataManager.Instance.role.SevenTask.GetTaskByIndex(vo.Index).IsFinish;                
                if (taskType == TaskTypeEnuem.Rewarded)
                {
                    NGUITools.SetActive(getBtn, false);
                    yiSprite.alpha = 1f;
                    gqSprite.alpha = 0;
                }
                else if (taskType == TaskTypeEnuem.Finish || taskType == TaskTypeEnuem.NewFinish || taskType == TaskTypeEnuem.NoFinish)
                {
                    NGUITools.SetActive(getBtn, true);
                    yiSprite.alpha = 0;
                    gqSprite.alpha = 0;
                }
            }
            else if(UIDataManager.Instance.role.SevenTask.TaskDay > day)
            {
                gqSprite.alpha = 1;
                NGUITools.SetActive(getBtn, false);
                yiSprite.alpha = 0f;
            }
            else
            {
                gqSprite.alpha = 0;                
                NGUITools.SetActive(getBtn, true);
                yiSprite.alpha = 0;
                    
            }
        }

    }
}
