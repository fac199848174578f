/*
 * Sends analytics events to TalkingData through one lazily created instance. Each public event
 * method names an event, and some add one or two context fields. Send then adds plat_id every
 * time, server and utma when they are non-empty, and the role id and level when a role with
 * RoleInfo is loaded, before calling TalkingDataGA.OnEvent. Callers must set the context fields
 * before the event call, because the methods read them as they stand. Init, LevelUpdate and Send
 * read the current role from UIDataManager.
 */
using System.Collections.Generic;
using UnityEngine;

// 统计: the caller sets the context fields, then a Log/event call reports them to TalkingData
public class StatisticsManager
{
    static StatisticsManager instance;

    public static StatisticsManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new StatisticsManager();
            }
            return instance;
        }
    }

    // runs the coroutines of code that is no MonoBehaviour (GameStart sets it)
    public static MonoBehaviour carrier;

    /// <summary>
    /// Sent with every event; it is 0 when never set.
    /// </summary>
    public int Plat_Id;
    public string UserId;
    public string serverId;

    // 设备信息
    public string IMEI;
    public string model;
    public string net;
    public string operators;
    public string utma;

    public string role_type;
    public string create_time;
    public string task_id;
    public int exper;

    // 元宝/金币流水: the type code (below 50 a gain, from 51 a cost) and the amount left
    public int GoldType;
    public int remain_Gold;
    public int CoinType;
    public int remain_Coin;

    // a new role is in place
    public void Init()
    {
        // Without a loaded role, the remain values keep what they held.
        Role role = UIDataManager.Instance.role;
        if (role != null && role.RoleInfo != null)
        {
            remain_Gold = role.RoleInfo.Diamond;
            remain_Coin = role.RoleInfo.Coin;
        }
    }

    public void AccountLogin()
    {
        Send("账号登录", null);
    }

    public void PlayerLogin()
    {
        // Init runs first so remain_Gold and remain_Coin start from the new role's balances.
        Init();
        Send("角色登录", null);
    }

    public void AddUser()
    {
        Send("创建角色", null);
    }

    public void EnterUserInterface()
    {
        Send("进入创建角色界面", null);
    }

    public void EnterRoleTypeInterface()
    {
        Send("进入选择武将界面", null);
    }

    public void FinishCreate()
    {
        Send("完成创建角色", null);
    }

    public void FinishCreateRoleType()
    {
        // Sends role_type as set; it is null when nothing has set it.
        Send("完成选择武将", new Dictionary<string, object> { { "role_type", role_type } });
    }

    public void LogActive()
    {
        Send("激活码", null);
    }

    public void IntoGameLoading()
    {
        Send("进入主场景加载", null);
    }

    public void IntoGame()
    {
        Send("进入主场景", null);
    }

    public void IntoFightLoading()
    {
        Send("进入战斗加载", null);
    }

    public void IntoFight()
    {
        Send("进入战斗", null);
    }

    public void LevelUpdate()
    {
        Role role = UIDataManager.Instance.role;
        if (role == null || role.RoleInfo == null)
        {
            return;
        }
        // The account level is updated before the event. With no role, neither happens.
        TalkingDataFunc.SetAccountLevel(role.RoleInfo.Level);
        Send("角色升级", null);
    }

    // 每30分钟一次的角色快照
    public void RoelUpate()
    {
        Send("角色状态", null);
    }

    public void Signin()
    {
        Send("签到", new Dictionary<string, object> { { "exper", exper } });
    }

    public void LogTask()
    {
        Send("完成任务", new Dictionary<string, object> { { "task_id", task_id } });
    }

    public void LogUserGold()
    {
        // Sent as the caller left them; for example, type 52 with remain 300 after a cost that
        // leaves 300.
        Send("元宝", new Dictionary<string, object> { { "type", GoldType }, { "remain", remain_Gold } });
    }

    public void LogUserCoin()
    {
        Send("金币", new Dictionary<string, object> { { "type", CoinType }, { "remain", remain_Coin } });
    }

    // 元宝商店消费
    public void Cost()
    {
        // Same keys as LogUserGold, under its own event name.
        Send("元宝消费", new Dictionary<string, object> { { "type", GoldType }, { "remain", remain_Gold } });
    }

    void Send(string eventName, Dictionary<string, object> data)
    {
        if (data == null)
        {
            // Event methods without extra fields pass null and get a new map here.
            data = new Dictionary<string, object>();
        }
        // Context keys are written after the caller's, so they replace any key of the same name.
        data["plat_id"] = Plat_Id;
        if (!string.IsNullOrEmpty(serverId))
        {
            data["server"] = serverId;
        }
        if (!string.IsNullOrEmpty(utma))
        {
            data["utma"] = utma;
        }
        Role role = UIDataManager.Instance.role;
        if (role != null && role.RoleInfo != null)
        {
            data["role"] = role._id;
            data["level"] = role.RoleInfo.Level;
            // create_time is only added alongside a loaded role, and only when it is non-empty.
            if (!string.IsNullOrEmpty(create_time))
            {
                data["create_time"] = create_time;
            }
        }
        TalkingDataGA.OnEvent(eventName, data);
    }
}
