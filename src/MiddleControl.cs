/*
 * Handles a trigger collider that belongs to one side of the battlefield, chosen by CheckTag. Only
 * a living hero with the matching tag is handled. If TryMoveSelf finds no blocking row on the
 * other side, the trigger steps 5 units along local X and marks MiddleManager as moved. Otherwise
 * the hero enters Attack, GameManager skills are enabled, the hero can no longer go to fight, and
 * on the player side its cooldown is started. Helpers also switch same-row teammates to Idle and
 * let each re-check its state after a random delay.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MiddleControl : MonoBehaviour
{
    public GameManager GameManager;
    public MiddleManager MiddleManager;

    public Transform Transform;

    public bool Mover;

    /// <summary>
    /// Set once in Start; TryMoveSelf and MoveSelf compare CheckTag directly instead.
    /// </summary>
    private bool _isPlayer;
    public string CheckTag;
	// Use this for initialization
	void Start ()
    {

        // A tag of "Player" marks the player side; any other tag is handled as the enemy side.
        if (CheckTag == "Player")
        {
            _isPlayer = true;
        }
	    Transform = transform;
        GameManager = GameObject.Find("_GameManager").GetComponent<GameManager>();
        // Expects MiddleManager on the grandparent; in any other hierarchy it stays null, and
        // MoveSelf then throws.
        MiddleManager = Transform.parent.parent.GetComponent<MiddleManager>();

    }
    // 进入碰撞体
    void OnTriggerEnter(Collider o)
    {


        // Colliders with any other tag are ignored.
        if (o.gameObject.CompareTag(CheckTag))
        {
            //踩恶心点声音停止
            AudioController.Stop("Attack_foodstep", AudioTool.soundVolume);

            //推进是否可以继续开战
            HeroManager heroManager = o.GetComponent<HeroManager>();
            // GetComponent returns null for a tagged collider without HeroManager, and this State
            // read then throws. Dead heroes neither push nor start a fight.
            if (heroManager.State == HeroManager.MyState.Die)
            {
                return;
            }

            // Example: a player hero enters while the enemy team has no Row 2 hero, so TryMoveSelf
            // returns true and the trigger moves 5 units toward +X. If the enemy has such a hero,
            // the combat branch runs instead.
            bool isMove = TryMoveSelf(heroManager);
            //推进
            if (isMove)
            {
                MoveSelf();
            }
            //开战
            else
            {
                heroManager.State = HeroManager.MyState.Attack;
                GameManager.SkillCanUse = true;
                BaseModeSendMs(heroManager);
                SureNoMove(heroManager);
                if (_isPlayer)
                {
                    heroManager.TryCdReady();
                }

            }
        }

    }

    /// <summary>
    /// 设置角色开战状态
    /// </summary>
    /// <param name="heroManager"></param>
    void SureNoMove(HeroManager heroManager)
    {

        heroManager.CanGoFight = false;
    }
    /// <summary>
    /// 普通模式执行的操作
    /// </summary>
    /// <param name="heroManager"></param>
    void NormalAction(HeroManager heroManager)
    {
        MakeChangeToAttackState(heroManager);
    }
    /// <summary>
    /// 竞技模式执行的操作
    /// </summary>
    /// <param name="heroManager"></param>
    void PvpAction(HeroManager heroManager)
    {
        //不需要发送数据
    }
    /// <summary>
    /// 无尽模式所执行的操作
    /// </summary>
    /// <param name="heroManager"></param>
    void InfinitiAction(HeroManager heroManager)
    {
        // After same-row teammates are switched, from wave 1 onward every player hero re-checks
        // its state, walking from the last index down.
        MakeChangeToAttackState(heroManager);
        if (GameManager.Wave > 0)
        {
            for (int i = GameManager.TeamMainManager.PlayerTeamManager.MyHeros.Count - 1; i >= 0; i--)
            {
                GameManager.TeamMainManager.PlayerTeamManager.MyHeros[i].StateChangeCheck();
            }
        }
       
    }
  
    /// <summary>
    /// 使行角色其他成员转为开战状态
    /// </summary>
    /// <param name="hero"></param>
    void MakeChangeToAttackState(HeroManager hero)
    {
        // Walks the hero's own team, and only members with the same RoleData.Row are changed.
        List<HeroManager> mHeroManagers = hero.RoleData.Team.MyHeros;
        for (int i = 0; i < mHeroManagers.Count; i++)
        {
            if (hero == mHeroManagers[i])//本人不执行
                continue;

            if (hero.RoleData.Row == mHeroManagers[i].RoleData.Row)
            {
                // Each matching teammate is set to Idle with NeedMove cleared and then gets its
                // own WaitToAttack coroutine.
                mHeroManagers[i].State = HeroManager.MyState.Idle;
                mHeroManagers[i].NeedMove = false;
                StartCoroutine(WaitToAttack(mHeroManagers[i]));
            }
        }
    }

    IEnumerator WaitToAttack(HeroManager hero)
    {
        // A random delay of 0 to 1 second staggers the teammates' StateChangeCheck calls.
        float randomTime = Random.Range(0f, 1f);
        yield return new WaitForSeconds(randomTime);
        hero.StateChangeCheck();
    }

    void BaseModeSendMs(HeroManager heroManager)
    {
    }
    /// <summary>
    /// 检查对方是否存在2行
    /// </summary>
    /// <param name="heroManager"></param>
    /// <returns></returns>
    bool CheckEnemyHasTeamRow2(HeroManager heroManager)
    {
        // Reads the hero team's CurentEnemyTeam, despite the local variable's name.
        TeamManager _myTeamManager = heroManager.RoleData.Team.CurentEnemyTeam;
        if (_myTeamManager.HasRow2Hero)
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// 检查自己是否存在1行
    /// </summary>
    /// <param name="heroManager"></param>
    /// <returns></returns>
    bool CheckPlayerHasRow1(HeroManager heroManager)
    {
        // Always checks the player team, whichever team the hero is on.
        TeamManager _myTeamManager = heroManager.RoleData.Team.TeamMainManager.PlayerTeamManager;
        if (_myTeamManager.HasRow1Hero)
        {

            return true;
        }
        return false;
    }

    void PlayerMove()
    {
        // Moves this trigger's own transform, not the Player or Enemy transforms held by
        // MiddleManager.
        Transform.localPosition = new Vector3(Transform.localPosition.x + 5, Transform.localPosition.y,
                                                    Transform.localPosition.z);

    }

    void EnemyMove()
    {
        Transform.localPosition = new Vector3(Transform.localPosition.x - 5, Transform.localPosition.y,
                                                 Transform.localPosition.z);
    }

    /// <summary>
    /// The player side is blocked when the enemy has a Row 2 hero, and the enemy side when the
    /// player has a Row 1 hero. True means the trigger advances.
    /// </summary>
    bool TryMoveSelf(HeroManager heroManager)
    {
        if (CheckTag == "Player")
        {     
           
            if (CheckEnemyHasTeamRow2(heroManager))
            {
                return false;
            }

        }
        else
        {

            if (CheckPlayerHasRow1(heroManager))
            {
                return false;
            }
        }

        return true;
    }





    void MoveSelf()
    {
        MiddleManager.HasMove = true;
        if (CheckTag == "Player")
        {
           
            PlayerMove();
        }
        else
        {
           
            EnemyMove();
        }

    }



}
