/*
 * Keeps stars and run counts per stage in two dictionaries keyed by chapter * 100 + stage. The
 * getters return 0 for missing keys, and the setters insert or overwrite. The floor helpers add a
 * delta to every key in chapter 30. GetStarsByChapter sums the stars of one chapter.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ProtoBuf;

/// <summary>
/// 玩家通关记录配置
/// </summary>
[ProtoContract]
public class StageClearRecordConfig:ConfigBaseItem
{
    [ProtoMember(2)]
    public Dictionary<int, int> Records;

    [ProtoMember(3)]
    public Dictionary<int, int> TimeRecords;

    /// <summary>
    /// Both maps start empty, so the get and set methods never see a null dictionary on a newly
    /// constructed instance.
    /// </summary>
    public StageClearRecordConfig()
    {
        Records = new Dictionary<int, int>();
        TimeRecords = new Dictionary<int, int>();
    }

    /// <summary>
    /// 爬塔进度数量增加
    /// </summary>
    /// <param name="num"></param>
    public void AddFloorTimes(int num)
    {
        // Keys come from Records, the star map, but counts are written to TimeRecords, so a
        // chapter-30 stage that has stars and no count gets a count of num.
        var Items = Records.Where(c => (c.Key / 100) == 30).Select(c=>c.Key);
        var Temp = Items.ToList();
        foreach (var each in Temp)
        {
            int Chapter = each / 100;
            int Stage = each % 100;
            int Times = GetTimesByCS(Chapter, Stage);
            SetTimesByCS(Chapter, Stage, Times + num);
        }
    }

    /// <summary>
    /// 获取某个章节中某个关卡的通关记录
    /// </summary>
    /// <param name="chapter"></param>
    /// <param name="stage"></param>
    /// <returns></returns>
    public int GetStarByCS(int chapter,int stage)
    {
        // Chapter 30, stage 5 is key 3005; stages must stay within 0–99 or keys collide with the
        // next chapter.
        if (Records.ContainsKey(chapter*100 + stage))
        {
            return Records[chapter * 100 + stage];
        }
        else
        {
            return 0;
        }
    }

    /// <summary>
    /// 设置增减
    /// </summary>
    /// <param name="chapter"></param>
    /// <param name="stage"></param>
    /// <param name="star"></param>
    public void SetStarByCS(int chapter, int stage, int star)
    {
        if (Records.ContainsKey(chapter * 100 + stage))
        {
            Records[chapter * 100 + stage] = star;
        }
        else
        {
            Records.Add(chapter * 100 + stage, star);
        }
    }

    public int GetTimesByCS(int chapter, int stage)
    {
        if (TimeRecords.ContainsKey(chapter * 100 + stage))
        {
            return TimeRecords[chapter * 100 + stage];
        }
        return 0;
    }

    public void SetTimesByCS(int chapter, int stage, int time)
    {
        // Negative totals clamp to 0, so adding -5 to a count of 3 stores 0.
        if(time < 0)
        {
            time = 0;
        }
        if (TimeRecords.ContainsKey(chapter * 100 + stage))
        {
            TimeRecords[chapter * 100 + stage] = time;
        }
        else
        {
            TimeRecords.Add(chapter * 100 + stage, time);
        }
    }

    //增加爬塔次数
    public void AddTimesForFloor(int Num)
    {
        // ToList fixes the chapter-30 key set before SetTimesByCS writes back into the same
        // TimeRecords dictionary.
        var Items = TimeRecords.Where(c => (c.Key / 100) == 30).Select(c => c.Key);
        var Temp = Items.ToList();
        foreach (var each in Temp)
        {
            int Times = GetTimesByCS((int)each / 100, (int)each % 100) + System.Convert.ToInt32(Num);
            SetTimesByCS((int)each / 100, (int)each % 100, Times);
        }
    }

    /// <summary>
    /// Sums every key whose key / 100 equals chapter; keys 3001→2 and 3002→3 give 5 for chapter 30.
    /// </summary>
    public int GetStarsByChapter(int chapter)
    {
        var Keys = Records.Keys.ToList();
        List<int> items = Keys.FindAll(c => (c / 100) == chapter);
        int Stars = 0;
        foreach (var each in items)
        {
            Stars += Records[each];
        }
        return Stars;
    }
}
