/*
 * Holds one protobuf-serialized activity entry and works out whether its reward can be claimed
 * from the daily claim windows listed in GetTime. The IsRewardCanGet getter keeps its own server
 * clock in ServerTime. It seeds that clock from UIDataManager.Instance.serverTicks, formats it as
 * local "HH:mm" and compares it against each "start-end" window. LastGainRewardTime, stamped by
 * the setter or filled by deserialization, decides whether the player already claimed today.
 * RewardForShow is a plain holder of reward amounts whose dictionaries start out empty.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ProtoBuf;

/// <summary>
/// 活动配置
/// </summary>
[ProtoContract]
public class ActivityConfig : ConfigBaseItem
{
    /// <summary>
    /// 活动的名称
    /// Name | Title | Content | OpenTime | Rewards
    /// </summary>
    [ProtoMember(2)]
    public String Name { get; set; }

    [ProtoMember(3)]
    public String Title { get; set; }

    [ProtoMember(4)]
    public String Content { get; set; }

    [ProtoMember(5)]
    public String OpenTime { get; set; }

    [ProtoMember(6)]
    public int EffectiveDay { get; set; }

    [ProtoMember(7)]
    public String GetTime { get; set; }

    [ProtoMember(8)]
    public String Rewards { get; set; }

    [ProtoMember(9)]
    public int UiType { get; set; }

    [ProtoMember(10)]
    public long LastGainRewardTime;

    [ProtoMember(11)]
    public string GetForStr;

    [ProtoMember(12)]
    public int Type;

    public long ServerTime;
    /// <summary>
    /// 是否可以获得奖励
    /// 0：当前活动不可领取并且未领取
    /// 1：当前活动未领取，但是当前不在领取时间
    /// 2：当前活动可以领取，但是未领取
    /// 3：当前时间不可领取，但是已经领取
    /// </summary>
    public int IsRewardCanGet
    {
        set
        {
            // The assigned value is ignored; any assignment records the current UTC tick count as
            // the claim time, which the getter then treats as claimed.
            LastGainRewardTime = DateTime.UtcNow.Ticks;
        }

        get
        {
            // A recorded claim on an entry whose Name contains either marker string returns 1 at
            // once, without checking any window.
            if (LastGainRewardTime != 0)
            {
                if (Name.Contains("首充")||Name.Contains("首冲"))
                {
                    return 1;
                }
            }

            if (ServerTime == 0)
            {
                ServerTime = UIDataManager.Instance.serverTicks;
            }
            else
            {
                // Each read moves the cached clock forward one second, so the result depends on
                // how often the getter runs, not only on real time.
                ServerTime = new DateTime(ServerTime).AddSeconds(1).Ticks;
            }
            //今天已经领取过
            bool _has = false;
            // Times are compared as strings, so the windows are left-padded to five characters:
            // "9:30-11:00" becomes "09:30" and "11:00", and a _now of "10:15" falls between them,
            // giving 2.
            string _now = new DateTime(ServerTime).ToLocalTime().ToString("HH:mm");
            var lastTime = new DateTime(LastGainRewardTime).ToLocalTime();
            var nowTime = new DateTime(ServerTime).ToLocalTime();
            // Entries are split on both the ASCII and the full-width semicolon; each entry needs a
            // "-" with text on both sides for _each[1] to exist.
            String[] _getTimes = GetTime.Split(new string[] { ";", "；" }, StringSplitOptions.RemoveEmptyEntries);

            foreach (String _st in _getTimes)
            {
                string[] _each = _st.Split(new string[] { "-" }, StringSplitOptions.RemoveEmptyEntries);

                string _start = _each[0];
                string _end = _each[1];

                if (LastGainRewardTime == 0)
                {
                    if (_now.CompareTo(_start.PadLeft(5, '0')) >= 0 && _now.CompareTo(_end.PadLeft(5, '0')) <= 0)
                    {
                        return 2;
                    }
                }
                else
                {
                    // The check uses local calendar dates, so a claim made yesterday opens today's
                    // windows again.
                    bool isNewDay = nowTime.Date > lastTime.Date;
                    if (isNewDay)
                    {
                        if (_now.CompareTo(_start.PadLeft(5, '0')) >= 0 && _now.CompareTo(_end.PadLeft(5, '0')) <= 0)
                        {
                            return 2;
                        }
                    }
                    else
                    {
                        // After a claim on the same day, only this named entry can still report 2
                        // inside a window; every other entry marks _has, giving 1.
                        if (Name == "体力免费领")//服务器与客户端时间不一致显示问题
                        {
                            if (_now.CompareTo(_start.PadLeft(5, '0')) >= 0 && _now.CompareTo(_end.PadLeft(5, '0')) <= 0)
                            {
                                return 2;
                            }
                        }
                        else
                        {
                            _has = true;
                        }
                    }

                }

            }
            // The result is 0 when nothing was claimed today and no window contains the current
            // time.
            if (_has)
            {
                return 1;
            }

            return 0;
        }
    }
}

public class RewardForShow
{
    public int Level=0;
    public int Leadership=0;
    public int LvExp=0;
    public int Coin = 0;
    public int LiLian = 0;
    /// <summary>
    /// 钻石奖励
    /// </summary>
    public int Diamond = 0;
    public int Fatigue=0;
    public int Exp = 0;
    public int WinCount=0;
    public int SP = 0;
    public int Point = 0;
    public Dictionary<string, int> FragDic;
    public Dictionary<string, int> CardDic;
    public Dictionary<string, int> ZhuLingStoneList;
    public Dictionary<string, int> EquipDic;
    public Dictionary<string, int> EquipFragDic;
    public RewardType RewardType;
    /// <summary>
    /// Creating the dictionaries here lets callers add items without null checks.
    /// </summary>
    public RewardForShow()
    {
        FragDic = new Dictionary<string, int>();
        CardDic = new Dictionary<string, int>();
        ZhuLingStoneList = new Dictionary<string, int>();
        EquipDic = new Dictionary<string, int>();
        EquipFragDic = new Dictionary<string, int>();
    }
}
