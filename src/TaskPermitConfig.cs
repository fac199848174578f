/*
 * Turns a task-condition string into a PermitType and an integer TargetNum. The string is split on
 * ASCII and full-width parentheses and commas. The first token chooses the type, and a fixed token
 * position for each type holds the target. The string constructor rejects null by logging and
 * throwing. The parameterless constructor leaves defaults until SerializeTarget is called.
 */
using System;
using System.Linq;

/// <summary>
/// 任务完成配置
/// </summary>
public class TaskPermitConfig
{
    /// <summary>
    /// 任务的周期类型
    /// </summary>
    public PermitType PermitType;


    /// <summary>
    /// 任务目标值
    /// </summary>
    public int TargetNum;

    public TaskPermitConfig(string permitSt)
    {
        // A null condition is logged through Log.Fatlin and then thrown, so no instance with
        // unparsed fields is returned.
        if (permitSt == null)
        {
            Log.Fatlin("任务完成条件为空");
            throw new Exception("任务完成条件为空");
        }
        SerializeTarget(permitSt);
    }

    public TaskPermitConfig()
    {
    }

    public void SerializeTarget(string permitst)
    {
        // Empty tokens are removed, so "K(a,b,5)" and "K（a，b，5）" both give ["K","a","b","5"], and
        // index 3 reads 5; an empty string gives no tokens and valueStrings[0] throws.
        string[] valueStrings = permitst.Split(new string[] { "(", ")", ",", "（", "）", "，" }, StringSplitOptions.RemoveEmptyEntries);
        // Keywords are matched as whole tokens, so the keyword for AllWin is not confused with the
        // shorter Win keyword it begins with.
        switch (valueStrings[0])
        {
            case "强化":
                PermitType = PermitType.UpgradeCard;
                // This type reads index 4, so it needs at least five tokens; a non-numeric token
                // makes Convert.ToInt32 throw.
                TargetNum = Convert.ToInt32(valueStrings[4]);
                break;
            case "进化":
                PermitType = PermitType.Evolve;
                TargetNum = Convert.ToInt32(valueStrings[3]);
                break;
            case "主角":
                PermitType = PermitType.Level;
                TargetNum = Convert.ToInt32(valueStrings[1]);
                break;
            case "武将":
                PermitType = PermitType.GetHero;
                TargetNum = Convert.ToInt32(valueStrings[3]);
                break;
            case "通关":
                PermitType = PermitType.Win;
                TargetNum = Convert.ToInt32(valueStrings[3]);
                break;
            case "注灵":
                PermitType = PermitType.zhuling;
                TargetNum = Convert.ToInt32(valueStrings[2]);
                break;
            case "通关副本数":
                PermitType = PermitType.AllWin;
                TargetNum = Convert.ToInt32(valueStrings[3]);
                break;
            case "天赋":
                PermitType = PermitType.Talent;
                TargetNum = Convert.ToInt32(valueStrings[2]);
                break;
            case "抽卡":
                PermitType = PermitType.GetNewCard;
                TargetNum = Convert.ToInt32(valueStrings[2]);
                break;
            case "竞技场":
                // With exactly three tokens, as in ["K","a","10"], the result is Jjc with target
                // 10; any other count, as in ["K","5"], gives JjcRank with target 5.
                if (valueStrings.Count() == 3)
                {
                    PermitType = PermitType.Jjc;
                    TargetNum = Convert.ToInt32(valueStrings[2]);
                }
                else
                {
                    PermitType = PermitType.JjcRank;
                    TargetNum = Convert.ToInt32(valueStrings[1]);
                }
                break;
            case "爬塔":
                PermitType = PermitType.WinToFloor;
                TargetNum = Convert.ToInt32(valueStrings[1]);
                break;
            case "公会":
                PermitType = PermitType.Sociaty;
                TargetNum = Convert.ToInt32(valueStrings[1]);
                break;
            case "好友":
                PermitType = PermitType.Friend;
                TargetNum = Convert.ToInt32(valueStrings[1]);
                break;
            case "购买体力":
                PermitType = PermitType.Fatigue;
                TargetNum = Convert.ToInt32(valueStrings[1]);
                break;
            case "参与强敌":
                PermitType = PermitType.WinEnemy;
                TargetNum = Convert.ToInt32(valueStrings[2]);
                break;
            case "参与限时":
                PermitType = PermitType.WinCycle;
                TargetNum = Convert.ToInt32(valueStrings[1]);
                break;
            case "技能强化":
                PermitType = PermitType.SkillUpdateTimes;
                TargetNum = Convert.ToInt32(valueStrings[1]);
                break;
            case "合成":
                PermitType = PermitType.Combin;
                TargetNum = Convert.ToInt32(valueStrings[2]);
                break;
            case "技能":
                PermitType = PermitType.SkillUpdate;
                TargetNum = Convert.ToInt32(valueStrings[2]);
                break;
            case "历练":
                PermitType = PermitType.Lilian;
                TargetNum = Convert.ToInt32(valueStrings[1]);
                break;
            // An unknown keyword throws before any assignment, so PermitType and TargetNum keep
            // their earlier values.
            default:
                throw new Exception("出现未处理任务类型");

        }
    }
}
