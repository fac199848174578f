/*
 * Static wrappers that send game analytics to the TalkingData SDK: session start and end, the
 * player account, guide steps, charges, a strong-enemy event, and mission begin, complete and fail
 * events for each dungeon type. Mission ids are built from a type prefix plus chapter and stage or
 * a wave number, and a begin, completion or failure must build the same string to match. Two
 * static fields carry state between calls: the account from InitAccount and the order id from the
 * latest charge request.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
/// <summary>
/// 数数统计
/// </summary>
public class TalkingDataFunc
{
    /// <summary>
    /// 统计玩家信息
    /// </summary>


    public static TDGAAccount account;

    #region 基础
    public static void StartRun()
    {
        TalkingDataGA.OnStart("YOUR_TALKINGDATA_APP_ID", "CHANNEL_ID");
    }
    public static void EndRun()
    {
        TalkingDataGA.OnEnd();
    }
    /// <summary>
    /// 初始玩家信息
    /// </summary>
    /// <param name="ID">账号ID</param>
    /// <param name="Level">等级</param>
    /// <param name="Server">服务器区服</param>
    public static void InitAccount(string ID, int Level, string Server)
    {
        // The account object is kept so SetAccountLevel can update it, and it is always marked
        // anonymous.
        account = TDGAAccount.SetAccount(ID);
        account.SetAccountType(AccountType.ANONYMOUS);
        account.SetLevel(Level);
        account.SetGameServer(Server);
    }
    /// <summary>
    /// 设置玩家的等级
    /// </summary>
    public static void SetAccountLevel(int Level)
    {
        // Before InitAccount runs, the level update is dropped.
        if (account != null)
        {
            account.SetLevel(Level);
        }
    }
    /// <summary>
    /// 记录新手引导步骤
    /// </summary>
    /// <param name="step">步骤</param>
    public static void RecordGuide(int step)
    {
        // Each step is sent as a "step" field under one fixed event name.
        Dictionary<string, object> dict = new Dictionary<string, object>{{"step",step}};
        TalkingDataGA.OnEvent("新手步骤", dict);
    }
    /// <summary>
    /// 提交充值请求
    /// </summary>
    /// <param name="iapId">选购项目名称</param>
    /// <param name="money">RMB（单位:元）</param>
    /// <param name="gold">充值游戏货币数量</param>
    public static void RequestCharge(string iapId, int money, int gold)
    {
        // The id joins the user name, the current UTC tick count and a random value with
        // underscores. It is stored for RecordCharge.
        chargeOrderId = UIDataManager.Instance.user.name + "_" + DateTime.UtcNow.Ticks.ToString() + "_" + UnityEngine.Random.value.ToString();
        // Currency is reported as CNY, with money in yuan as the parameter note says.
        TDGAVirtualCurrency.OnChargeRequest(chargeOrderId, iapId, money, "CNY", gold, string.Empty);
    }
    private static string chargeOrderId;

    /// <summary>
    /// 记录玩家充值信息
    /// </summary>
    public static void RecordCharge()
    {
        // Reports success for the order id of the latest RequestCharge. A second request before
        // this overwrites that id, and with no request the id is null.
        TDGAVirtualCurrency.OnChargeSuccess(chargeOrderId);
    }
    #endregion

    /// <summary>
    /// 强敌出现
    /// </summary>
    /// <param name="boss"></param>
    public static void RecordBoss(StrongEnimyCreateConfig boss)
    {
        // Sends the strong enemy's card id, current health and name under one event.
        Dictionary<string, object> dict = new Dictionary<string,object>{{"强敌Id",boss.CardID},{"强敌血量",boss.CurrHealth},{"强敌名称",boss.Name}};
        TalkingDataGA.OnEvent("战斗中触发强敌", dict);
    }


    #region 关卡
    /// <summary>
    /// 普通关 开始
    /// </summary>
    public static void SimpleLevelBattleBegin(int chapter, int stage)
    {
        // Example: chapter 3, stage 5 gives mission "普-3_5". SimpleLevelBattleWin and
        // SimpleLevelBattleFail build the same id.
        TDGAMission.OnBegin("普-" + chapter + "_" + stage);
    }
    /// <summary>
    /// 普通关 胜利 
    /// </summary>
    public static void SimpleLevelBattleWin(int chapter, int stage)
    {
        TDGAMission.OnCompleted("普-" + chapter + "_" + stage);
    }
    /// <summary>
    /// 普通关 失利
    /// </summary>
    public static void SimpleLevelBattleFail(int chapter, int stage,int roleLevel)
    {
        TDGAMission.OnFailed("普-" + chapter + "_" + stage, "挑战失败");

        Dictionary<string, object> dict = new Dictionary<string, object>();
        dict.Add("玩家等级", roleLevel);
        // Each chapter and stage gets its own event name joined with dashes, such as "普-失败-3-5",
        // carrying the player level.
        TalkingDataGA.OnEvent("普-失败-" + chapter + "-" + stage, dict);
    }

    /// <summary>
    /// 限时副本 胜利
    /// </summary>
    public static void LimitDupBattleWin(int chapter, int stage)
    {
        // Limit-dungeon missions are completed or failed here, but this class sends no begin for
        // them.
        TDGAMission.OnCompleted("限-" + chapter + "_" + stage);
    }
    /// <summary>
    /// 限时副本 失败
    /// </summary>
    public static void LimitDupBattleFail(int chapter, int stage,int roleLevel)
    {
        TDGAMission.OnFailed("限-" + chapter + "_" + stage, "挑战失败");

        Dictionary<string, object> dict = new Dictionary<string, object>();
        // Unlike the normal-level failure, one shared event name is used, and the stage goes into
        // the data as "chapter-stage".
        dict.Add("当前关卡", chapter + "-" + stage);
        dict.Add("玩家等级", roleLevel);
        TalkingDataGA.OnEvent("限时副本失败等级分布", dict);
    }

    #endregion


    #region 爬塔副本

    //开始
    public static void PataBattleBegin(int stage)
    {
        // Tower missions are keyed by wave only; for example, wave 4 gives "挑战爬塔-4".
        TDGAMission.OnBegin("挑战爬塔-" + stage);
    }
    //胜利
    public static void PataBattleWin(int stage,int roleLevel)
    {
        TDGAMission.OnCompleted("挑战爬塔-" + stage);

        Dictionary<string, object> dict = new Dictionary<string, object>();
        dict.Add("当前波数", stage);
        dict.Add("玩家等级", roleLevel);
        TalkingDataGA.OnEvent("爬塔副本胜利等级分布", dict);
    }
    //失败
    public static void PataBattleFail(int stage, int roleLevel)
    {
        TDGAMission.OnFailed("挑战爬塔-" + stage, "挑战失败");

        Dictionary<string, object> dict = new Dictionary<string, object>();
        dict.Add("当前波数", stage);
        dict.Add("玩家等级", roleLevel);
        TalkingDataGA.OnEvent("爬塔副本失败等级分布", dict);
    }
    #endregion

    #region 历练副本

    //开始
    public static void ExperienceBattleBegin(int stage)
    {
        TDGAMission.OnBegin("历-" + stage);
    }
    //胜利
    public static void ExperienceBattleWin(int stage)
    {
        TDGAMission.OnCompleted("历-" + stage);
    }
    //失败
    public static void ExperienceBattleFail(int stage)
    {
        TDGAMission.OnFailed("历-" + stage, "挑战失败");
    }
    #endregion

    #region 竞技场
    /// <summary>
    /// 开始
    /// </summary>
    public static void ArenaBattleBegin()
    {
        // The arena uses one fixed mission id for every match.
        TDGAMission.OnBegin("竞");
    }
    /// <summary>
    /// 胜利
    /// </summary>
    public static void ArenaBattleWin(int gold)
    {
        TDGAMission.OnCompleted("竞");
        TDGAVirtualCurrency.OnReward(gold, "竞技场获得元宝");
    }
    /// <summary>
    /// 失败
    /// </summary>
    /// <param name="gold"></param>
    public static void ArenaBattleFail(int gold)
    {
        TDGAMission.OnFailed("竞", "挑战失败");
        // A loss still reports the gold reward, under the same reason text as a win.
        TDGAVirtualCurrency.OnReward(gold, "竞技场获得元宝");
    }
    #endregion
}
