/*
 * Calls registered callbacks on three fixed real-time intervals, a tenth, a half and a whole
 * second. It is a singleton created on first use, on its own object that survives scene loads.
 * Each interval has its own callback list and last fire time, and Update fires a list once its
 * interval has passed.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

// 定时器: calls each registered callback every tenth, half or whole second of real time
public class TimerMgr : MonoBehaviour
{
    public enum RepeatType
    {
        OneTenthSecond,
        HalfSecond,
        OneSecond,
    }

    static TimerMgr instance;

    public static TimerMgr Instance
    {
        get
        {
            if (instance == null)
            {
                GameObject go = new GameObject("TimerMgr");
                DontDestroyOnLoad(go);
                instance = go.AddComponent<TimerMgr>();
            }
            return instance;
        }
    }

    /// <summary>
    /// Indexed by RepeatType's value, like callBacks and lastTimes, so a new RepeatType needs an
    /// entry in all three.
    /// </summary>
    static readonly float[] intervals = new float[] { 0.1f, 0.5f, 1f };

    List<Action>[] callBacks = new List<Action>[] { new List<Action>(), new List<Action>(), new List<Action>() };
    float[] lastTimes = new float[3];

    void Awake()
    {
        // realtimeSinceStartup ignores timeScale, so pausing game time does not pause these
        // timers.
        float now = Time.realtimeSinceStartup;
        for (int i = 0; i < lastTimes.Length; i++)
        {
            lastTimes[i] = now;
        }
    }

    public void AddCallBack(Action callBack, RepeatType type)
    {
        List<Action> list = callBacks[(int)type];
        // A delegate already in the list is not added again.
        if (!list.Contains(callBack))
        {
            list.Add(callBack);
        }
    }

    public void RemoveCallBack(Action callBack, RepeatType type)
    {
        callBacks[(int)type].Remove(callBack);
    }

    void Update()
    {
        float now = Time.realtimeSinceStartup;
        for (int i = 0; i < callBacks.Length; i++)
        {
            if (now - lastTimes[i] < intervals[i])
            {
                continue;
            }
            // Resetting to now lets lateness carry over: a frame 0.13 s after the last tenth fires
            // and starts the next wait from there.
            lastTimes[i] = now;
            // A callback may add or remove callbacks, so a copy is walked.
            Action[] list = callBacks[i].ToArray();
            for (int j = 0; j < list.Length; j++)
            {
                // Skips a callback that an earlier callback in this pass removed.
                if (callBacks[i].Contains(list[j]))
                {
                    list[j]();
                }
            }
        }
    }

    void OnDestroy()
    {
        if (instance == this)
        {
            instance = null;
        }
    }
}
