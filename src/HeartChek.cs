/*
 * Runs role bookkeeping from the shared timer. After Init, CheckRoleInfoChange runs on each
 * TimerMgr OneSecond callback while a role is loaded. It sends a statistics update every 1800
 * calls, and every 60 calls it checks whether the estimated server date has passed the last
 * sign-in time. When it has, the role is fetched again, and GetRoleInfoSuccess resets the
 * day-bound caches and reloads the mail list.
 */
using System;
using System.Collections.Generic;

public class HeartChek
{
	public static readonly HeartChek Instance = new HeartChek();

	int curTime = 0;  //记录时间	
	int staticTime = 0;   //上一次静态统计的时间
	
	public void Init()
	{
		TimerMgr.Instance.AddCallBack(CheckRoleInfoChange , TimerMgr.RepeatType.OneSecond );
	}
	
	private void CheckRoleInfoChange()
	{
		if(UIDataManager.Instance.role == null)
			return;
		
		staticTime ++ ;
		if (staticTime == 30 * 60)  // 每30分钟统计一次
		{
		 	StatisticsManager.Instance.RoelUpate ();
			staticTime = 0;
		}
		
		//1分钟自动更新一次数据
		curTime++;
		if(curTime == 60){
			curTime = 0;
			DateTime deliverDt = new DateTime(
							 DateTime.UtcNow.Ticks - UIDataManager.Instance.localTicks + UIDataManager.Instance.serverTicks).ToLocalTime();

            // The current time is shifted by the recorded server offset, and its date at midnight
            // is compared with the full sign-in time. With a sign-in at 23:00 on day 1, a check on
            // day 2 compares greater and fetches the role again; a check later on day 1 does not.
            if (deliverDt.Date > new DateTime(UIDataManager.Instance.role.RoleInfo.LastSiginTimeSpam).ToLocalTime() )
            {
                Cmds1 . GetRoleInfo(  UIDataManager.Instance.user._id ,GetRoleInfoSuccess , (string error)=>{} );
            }
		}
	}

    private void GetRoleInfoSuccess(Role role)
    {
        UIDataManager.Instance.role = role;

        //发送属性更新消息
        PureMVC.Patterns.Facade.Instance.SendNotification("UPDATE_ROLE_INFO");

        //如果跨天 则允许再次请求登录礼包
        LoginAwardMediator.Instance.Destory();
        UIDataManager.Instance.roleDailyLoginRewRecordConfig = null;

        NewPataDupView.pataAllData = null;
        NewPataDupView.MoveToIndex = true;
        DupMediator.Instance.Destory();
        UIDataManager.Instance.litmitDupList = null;
        UIDataManager.Instance.stageClearRecord = null;


        //邮件列别
        Cmds1.GetNoticeList((List<NoticeConfig> noticeList) =>
        {
            UIDataManager.Instance.MailList = noticeList;
            UIDataManager.Instance.NoticeList.Clear();

            foreach (NoticeConfig noticeConfig in noticeList)
            {
                if (noticeConfig.IsRead == false && noticeConfig.Type == 0)
                {
                    UIDataManager.Instance.NoticeList.Add(noticeConfig);
                }
            }

        } , null);
    }
}
