/*
 * Holds the player team and three prepared enemy teams, and links the player to one of them per
 * fight. SetFight picks the enemy team and points each side's CurentEnemyHeros and CurentEnemyTeam
 * at the other before UpdateTarget records the seat 1 and seat 4 heroes in GameManager as default
 * targets. PauseTime and RecoverTime freeze and resume team animations and the player heroes'
 * cooldowns; outside SHOWGAME mode a coroutine resumes time one second after a pause if nothing
 * else did. GetMyTeam and GetMyEnemyTeam route by the owner's tag, so EnemyTeamManager must be set
 * by SetFight first.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TeamMainManager : MonoBehaviour
{
    //副本控制
    public MainCameraManager MainCameraManager;
    /// <summary>
    /// 主游戏管理器
    /// </summary>
    public GameManager GameManager;
    /// <summary>
    /// 箭头挂载柜仓
    /// </summary>
    public Transform ArrowStore;


    public TeamManager PlayerTeamManager;
    public TeamManager EnemyTeamManager;
    public TeamManager EnemyTeamManager1;
    public TeamManager EnemyTeamManager2;
    public TeamManager EnemyTeamManager3;

    /// <summary>
    /// Must hold three TeamManager entries before Setup runs, since indexes 0 to 2 are read
    /// directly; SetFight numbers 1 to 3 map onto them.
    /// </summary>
    public TeamManager[] EnemyTeamsManagers = new TeamManager[3];

    //时间控制
    public bool TimeFree;
    /// <summary>
    /// 场景长
    /// </summary>
    [HideInInspector]
    public float Hight;
    /// <summary>
    /// 场景宽
    /// </summary>
    [HideInInspector]
    public float Wide;
    /// <summary>
    /// 距离坐标中心长度
    /// </summary>
    [HideInInspector]
    public float Y;
    /// <summary>
    /// 我方第一行Y距离
    /// </summary>
    [HideInInspector]
    public float Row1Dis;

    /// <summary>
    /// 我方第二行Y距离
    /// </summary>
    [HideInInspector]
    public float Row2Dis;

    /// <summary>
    /// 敌方第一行Y距离
    /// </summary>
    [HideInInspector]
    public float ERow1Dis;

    /// <summary>
    /// 敌方第二行Y距离
    /// </summary>
    [HideInInspector]
    public float ERow2Dis;

    /// <summary>
    /// 敌人总暴毙次数
    /// </summary>
    public int TotalHerosDie;//敌人总暴毙次数

    /// <summary>
    /// Keeps the running CheckTimeFree coroutine so RecoverTime can stop it.
    /// </summary>
    private IEnumerator checkTimeFreeRoutine;

    public void Setup()
    {
        TimeFree = true;
        PlayerTeamManager.Setup();
        EnemyTeamsManagers[0].Setup();
        EnemyTeamsManagers[1].Setup();
        EnemyTeamsManagers[2].Setup();
    }
    /// <summary>
    /// 选角色时创建我方队伍
    /// </summary>
    public void SetupPlayerTeam()
    {
        PlayerTeamManager.Setup();

    }

    public void SetupEnemy1Team()
    {
        EnemyTeamsManagers[0].Setup();

    }

    public void SetupEnemy2Team()
    {
        EnemyTeamsManagers[1].Setup();
    }

    public void SetupEnemy3Team()
    {
        EnemyTeamsManagers[2].Setup();

    }

    /// <summary>
    /// 设置战斗队伍
    /// </summary>
    public void SetFight(int fightNum)
    {

        // Values other than 1, 2 or 3 leave EnemyTeamManager and the links unchanged.
        switch (fightNum)
        {
            case 1:
                EnemyTeamManager = EnemyTeamsManagers[0];
                SetupFight();
                break;
            case 2:
                EnemyTeamManager = EnemyTeamsManagers[1];
                SetupFight();
                break;
            case 3:
                EnemyTeamManager = EnemyTeamsManagers[2];
                SetupFight();
                break;
        }

    }
    private void SetupFight()
    {
        // Each side gets the other's MyHeros list object itself, so heroes later added to or
        // removed from a team are seen by the opponent.
        EnemyTeamManager.CurentEnemyHeros = PlayerTeamManager.MyHeros;
        EnemyTeamManager.CurentEnemyTeam = PlayerTeamManager;
        PlayerTeamManager.CurentEnemyHeros = EnemyTeamManager.MyHeros;
        PlayerTeamManager.CurentEnemyTeam = EnemyTeamManager;
        UpdateTarget();
    }

    /// <summary>
    /// If several heroes share seat 1 or 4, the last in list order wins; if a seat is empty, the
    /// earlier GameManager value stays.
    /// </summary>
    public void UpdateTarget()
    {
        //更新默认打第一个目标
        for (int i = 0; i < PlayerTeamManager.MyHeros.Count; i++)
        {
            if (PlayerTeamManager.MyHeros[i].RoleData.Seat == 1)
            {
                GameManager.TargetPlayer1 = PlayerTeamManager.MyHeros[i];
            }
            if (PlayerTeamManager.MyHeros[i].RoleData.Seat == 4)
            {
                GameManager.TargetPlayer2 = PlayerTeamManager.MyHeros[i];
            }
        }
        for (int i = 0; i < EnemyTeamManager.MyHeros.Count; i++)
        {
            if (EnemyTeamManager.MyHeros[i].RoleData.Seat == 1)
            {
                GameManager.TargetEnemy1 = EnemyTeamManager.MyHeros[i];
            }
            if (EnemyTeamManager.MyHeros[i].RoleData.Seat == 4)
            {
                GameManager.TargetEnemy2 = EnemyTeamManager.MyHeros[i];
            }
        }
    }

    public void GetTeamOverMs(GameManager.Winer info)
    {

        GameManager.GetGameWinMs(info);

    }
    /// <summary>
    /// 确认是否有残留null
    /// </summary>
    private void EnsureNoerror(TeamManager manager)
    {
        manager.TeamEnsureNoerror();
    }
    /// <summary>
    /// 找别人的队伍
    /// </summary>
    public TeamManager GetOtherTeam(string team)
    {
        // Any string other than "Player" returns the player team.
        return team == "Player" ? EnemyTeamManager : PlayerTeamManager;
    }
    /// <summary>
    /// 同时让两边队伍前进
    /// </summary>
    public void BothTeamGoFight(string team = "Player")
    {
        // A call with "Enemy" does nothing; any other value starts both teams walking.
        if (team == "Enemy") return;
        PlayerTeamManager.TeamWalk();
        EnemyTeamManager.TeamWalk();
    }

    /// <summary>
    /// 找对手
    /// </summary>
    public TeamManager GetMyEnemyTeam(GameObject owner)
    {
        // Any tag other than "Player" is treated as the enemy side.
        return owner.tag == "Player" ? EnemyTeamManager : PlayerTeamManager;
    }
    /// <summary>
    /// 找我
    /// </summary>
    public TeamManager GetMyTeam(GameObject owner)
    {
        return owner.tag == "Player" ? PlayerTeamManager : EnemyTeamManager;
    }
    /// <summary>
    /// 战斗时打开最大技能
    /// </summary>
    public void SkillShowOn()
    {
        PauseTime();
        MaskScreenOn();
    }
    /// <summary>
    /// 播放完毕最大技能后恢复
    /// </summary>
    public void SkillShowOff()
    {
        RecoverTime();
        MaskScreenOff();
    }
    /// <summary>
    /// 全体暂停
    /// </summary>
    public void PauseTime()
    {
        TimeFree = false;
        // In SHOWGAME mode no timer is started, so the pause lasts until RecoverTime is called.
        if (GameManager.GAMEMODE != GameManager.GameMODE.SHOWGAME)
        {
            checkTimeFreeRoutine = CheckTimeFree();
            StartCoroutine(checkTimeFreeRoutine);
        }
        DataSource.AnimationTimeNor = false;
        PlayerTeamManager.TeamStopAnimation();
        // Only player heroes get CdStop; the enemy team only has its animations stopped.
        for (int i = PlayerTeamManager.MyHeros.Count - 1; i >= 0; i--)
        {
            PlayerTeamManager.MyHeros[i].CdStop();
        }
        EnemyTeamManager.TeamStopAnimation();
    }
    /// <summary>
    /// 全体恢复
    /// </summary>
    public void RecoverTime()
    {
        TimeFree = true;
        // RecoverTime lifts the mask itself, so a recovery triggered by the timer clears the
        // screen mask too.
        MaskScreenOff();
        // Stopping the timer here keeps it from calling RecoverTime again after a recovery made by
        // other code.
        if (GameManager.GAMEMODE != GameManager.GameMODE.SHOWGAME && checkTimeFreeRoutine != null)
        {
            StopCoroutine(checkTimeFreeRoutine);
            checkTimeFreeRoutine = null;
        }
        PlayerTeamManager.TeamRecoverAnimation();
        for (int i = PlayerTeamManager.MyHeros.Count - 1; i >= 0; i--)
        {
            PlayerTeamManager.MyHeros[i].CdContinue();
        }
        EnemyTeamManager.TeamRecoverAnimation();
        DataSource.AnimationTimeNor = true;
    }
    IEnumerator CheckTimeFree()
    {
        // After one second, time is restored only if it is still paused.
        yield return new WaitForSeconds(1);
        if (!TimeFree) RecoverTime();
    }
    /// <summary>
    /// 副本开场
    /// </summary>
    void MaskScreenOn()
    {
        MainCameraManager.MaskScreenOn();
    }
    /// <summary>
    /// 副本关闭
    /// </summary>
    void MaskScreenOff()
    {
        MainCameraManager.MaskScreenOff();
    }

    public void MakeHightLine(GameObject ob, bool b = true)
    {
        // true sets layer 14 and false sets layer 10.
        ob.layer = b ? 14 : 10;


    }

}
