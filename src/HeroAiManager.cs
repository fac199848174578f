/*
 * Drives an AI hero's active-skill cooldown. A coroutine ticks once per second and copies progress
 * into RoleData.SkillCd_Current; once the count passes SkillCD and the hero can act, it switches
 * the hero to the Skill state. UseSkill resets the count and restarts the countdown one second
 * later, and AiCdUp/AiCdDown shift the count by a percentage of SkillCD. Heroes with a passive
 * skill and objects tagged Player never run the countdown. When the hero is the current boss,
 * pauses, resumes and speed changes are mirrored on PlotManagerBoss.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using Holoville.HOTween;

public class HeroAiManager : MonoBehaviour
{
    public HeroManager HeroManager;
    public RoleData RoleData;
    public SkillManager SkillManager;

    /// <summary>
    /// SkillCD is the threshold copied from RoleData.SkillCD_Use, and SkillCdCount counts the
    /// seconds that have elapsed toward it.
    /// </summary>
    public int SkillCD = 0;
    public int SkillCdCount = 0;

    public bool IsBeiDongSkill = false;

    public GameObject GameObject;

    /// <summary>
    /// Static, so every hero shares it: once any countdown loop has started, later SkillCount runs
    /// skip the initial two-second delay.
    /// </summary>
    public static bool Bwalk = false; 

    void Awake()
    {
        GameObject = gameObject;
        HeroManager = GetComponent<HeroManager>();
        RoleData = GetComponent<RoleData>();
        SkillManager = GetComponent<SkillManager>();
    }

    public void Setup()
    {
        if (RoleData.IsBeiDongSkill == 1)
        {
            IsBeiDongSkill = true;
        }
    }

    //计时器
    public void SkillCountGo()
    {
        if (IsBeiDongSkill)
        {
            return;
        }
        if (GameObject.CompareTag("Player"))
        {
            return;
        }
        SkillCD = RoleData.SkillCD_Use;
        SkillCdCount = 0;
        // Clears any running countdown first so only one SkillCount loop runs on this component.
        StopAllCoroutines();
        if (HeroManager.State == HeroManager.MyState.Die)
        {
            return;
        }
        // Started by name so that StopCoroutine("SkillCount") in StopCd and ContinueCd can stop
        // it.
        StartCoroutine("SkillCount");
    }

    /// <summary>
    /// Set while animation time is paused, so the boss CD display is resumed exactly once when
    /// ticking restarts.
    /// </summary>
    private bool _bwait;

    IEnumerator SkillCount()
    {
        if (!Bwalk)
        {
            yield return new WaitForSeconds(2f);
        }
        while (true)
        {
            Bwalk = true;
            yield return new WaitForSeconds(1);

            // While AnimationTimeNor is false, the tick is skipped without counting, which freezes
            // the cooldown.
            if (!DataSource.AnimationTimeNor)
            {
                _bwait = true;
                //如果是Boss停止Cd
                if (DataSource.Boss != null && DataSource.Boss.RoleData.HeroId == HeroManager.RoleData.HeroId)
                {
                    HeroManager.GameManager.PlotManagerBoss.StopCd();
                }
                continue;
            }

            if (_bwait)
            {
                //如果是Boss停止Cd Continue
                if (DataSource.Boss != null && DataSource.Boss.RoleData.HeroId == HeroManager.RoleData.HeroId)
                {
                    HeroManager.GameManager.PlotManagerBoss.CD_Continue();
                }
                _bwait = false;
            }
            if (HeroManager.State == HeroManager.MyState.Die || HeroManager.GameManager.GameOver)
            {
                yield break;
            }
            SkillCdCount++;
            // The displayed progress is capped at SkillCD_Use, but SkillCdCount keeps growing
            // while TryUseSkill refuses.
            HeroManager.RoleData.SkillCd_Current = Math.Min(SkillCdCount, HeroManager.RoleData.SkillCD_Use);

            // The comparison is strict: with SkillCD 5, the skill fires on the sixth counted tick
            // at the earliest.
            if (SkillCdCount > SkillCD && TryUseSkill())
            {
                UseSkill();
                yield break;
            }
        }
    }
    bool TryUseSkill()
    {
        // Refuses while animation time is off or the hero has the ice debuff, and also while the
        // skeleton animation's timeScale magnitude is 0.2 or less.
        if (!DataSource.AnimationTimeNor||HeroManager.RoleData.HasDebuffIce)
        {
            return false;
        }
        //没有这行普通英雄连平A都不会进行了，就解决问题了
        if (!(Math.Abs(HeroManager.MySkeletonAnimation.timeScale) > 0.2f))
        {
            return false;
        }
        return true;
    }
    void UseSkill()
    {
        Debug.Log("[dalnotor:r]Ai UseSkill");
        if (HeroManager.State == HeroManager.MyState.Die)
        {
            return;
        }

        // Entering the Skill state is what triggers the skill. The count is reset, and
        // Wati_SkillCountAgain restarts the countdown one second later.
        HeroManager.State = HeroManager.MyState.Skill;

        Reset();

        Invoke("Wati_SkillCountAgain", 1.0f);
    }
    void Reset()
    {
        SkillCdCount = 0;
    }

    void Wati_SkillCountAgain()
    {
        if (HeroManager.State ==
            HeroManager.MyState.Die)
        {
            return;
        }
        if (DataSource.Boss != null && DataSource.Boss.RoleData.HeroId == HeroManager.RoleData.HeroId)
        {
            HeroManager.GameManager.SetBossSkill();
        }
        SkillCountGo();
    }
    public void AiCdUp(int point)
    {
        // point is a percentage of SkillCD and the result is truncated: with SkillCD 10 and point
        // 25, count is 2.5 and SkillCdCount grows by 2.
        var value = point * 0.01f;
        var count = SkillCD * value;
        SkillCdCount += (int) count;
        if (GameManager.GAMEMODE == GameManager.GameMODE.BOSS)
        {
            HeroManager.GameManager.PlotManagerBoss.SkillCdUpSpeed(point);
        }
    }
    public void AiCdDown(int point)
    {
        var value = point*0.01f;
        var count = SkillCD*value;
        // Clamped at zero, e.g. a count of 1 reduced by 2 gives 0.
        SkillCdCount = Math.Max(0,SkillCdCount - (int)count);
        if (GameManager.GAMEMODE == GameManager.GameMODE.BOSS||GameManager.GAMEMODE == GameManager.GameMODE.SHOWGAME)
        {
            if (DataSource.Boss == null)
            {
                return;
            }
            if (DataSource.Boss.RoleData.HeroId == HeroManager.RoleData.HeroId)
            {
                HeroManager.GameManager.PlotManagerBoss.SkillCdDelay(point);
            }
        }
    }
    #region 技能暂停
    public void StopCd()
    {
        // Passive-skill heroes pause RoleData's JueXing count instead of the coroutine.
        if (RoleData.IsBeiDongSkill==1)
        {
            RoleData.StopJueXingCount();
        }
        else
        {
            StopCoroutine("SkillCount");
            HeroManager.GameManager.PlotManagerBoss.StopCd();
        }
    }
    public void ContinueCd()
    {
        if (RoleData.IsBeiDongSkill == 1)
        {
            RoleData.OpenJueXingCount(); 
        }
        else
        {
            // Stops the running loop before restarting it from the current count.
            StopCoroutine("SkillCount");
            if (GameManager.GAMEMODE == GameManager.GameMODE.BOSS||GameManager.GAMEMODE == GameManager.GameMODE.SHOWGAME)
            {
                if (DataSource.Boss == null)
                {
                    StartCoroutine("SkillCount");
                    return;
                }
                if (DataSource.Boss.RoleData.HeroId == HeroManager.RoleData.HeroId)
                {
                    HeroManager.GameManager.PlotManagerBoss.StopCd();
                }
            }
            StartCoroutine("SkillCount");
            if (GameManager.GAMEMODE == GameManager.GameMODE.BOSS||GameManager.GAMEMODE == GameManager.GameMODE.SHOWGAME)
            {
                if (DataSource.Boss == null)
                {
                    return;
                }
                if (DataSource.Boss.RoleData.HeroId == HeroManager.RoleData.HeroId)
                {
                    HeroManager.GameManager.PlotManagerBoss.CD_Continue();
                }
            }
        }
    }
    #endregion
}
