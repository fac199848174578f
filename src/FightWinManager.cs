/*
 * Reports a finished battle to the server and applies what it sends back, with one path per battle
 * mode. FightWin builds a WinInfo from the UI's selected chapter and section and the aid hero,
 * then dispatches on WinModel; only the Normal path uses that WinInfo, while the others build
 * their requests from DataSource and Global. Each path sends a Cmds1 request and makes its local
 * changes inside the success callback, so nothing local changes until the server answers. Boss
 * fights, LiLian failure and FengDi results have their own public entry points.
 */
using System;
using UnityEngine;
using PureMVC.Patterns;

public class FightWinManager : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake, so it is unset until this component has woken; a later instance that
    /// wakes replaces an earlier one.
    /// </summary>
    public static FightWinManager Instance;

    void Awake()
    {
        Instance = this;
    }

    public void FightWin(WinModel type)
    {
        WinInfo winInfo = new WinInfo
        {
            Chapter = UIDataManager.Instance.chapterSelected,
            Star = DataSource.Win_star,
            Stage = UIDataManager.Instance.sectionSelected,
            TeamerId = DataSource.AidHeroRoleId,
        };
        // Any value outside the five WinModel members throws ArgumentOutOfRangeException naming
        // "type".
        switch (type)
        {
            case WinModel.Normal:
                WinNormal(winInfo);
        
                break;
            case WinModel.PaTa:
                WinPaTa();
                break;
            case WinModel.Pvp:
                WinPvp();
                break;
            case WinModel.LiLian:
                WinLiLian();
                break;
            case WinModel.XianZuZhiDi:
                WinXianZuZhiDi();
                break;
            default:
                throw new ArgumentOutOfRangeException("type");
        }
    }

    /// <summary>
    /// 胜利判断-普通
    /// </summary>
    private void WinNormal(WinInfo info)
    {
        Cmds1.Win(info, delegate(RewardConfig data)
        {
            // Both the formation's LastNum and the level's remaining count for this chapter and
            // stage drop by one only after the server accepts the win; the failure callback is
            // empty, so a failed request leaves both unchanged.
            DataSource.CurrentEnemyZhen.LastNum -= 1;
            UIDataManager.Instance.ReduceLevelLastTimes(info.Chapter,info.Stage,1);
            UIDataManager.Instance.AddRewardData(data);
        }, (error =>
        {
        }));
    }

    /// <summary>
    /// 胜利判断-PvP
    /// </summary>
    private void WinPvp()
    {
        // BeginTime is the moment this method runs, not when the battle began.
        DateTime startTime = DateTime.Now;
        var config = new JjcSaveConfig
        {
            mRoleID = Global.CurrentRole._id,
            thisRoleID = Global.ChallengeRole._id,
            winNum = 1,
            Nick = Global.ChallengeRole.Nick,
            BeginTime = startTime
        };
        Cmds1.PvPFinish(config, delegate(Role callback)
        {
            // Gains are differences between the server's returned role and the cached role, e.g.
            // 150 diamonds returned minus 120 cached gives money 30; they must be read before the
            // cache is replaced below.
            var money = callback.RoleInfo.Diamond - UIDataManager.Instance.role.RoleInfo.Diamond;
            var backNum = callback.RoleInfo.WinCount - UIDataManager.Instance.role.RoleInfo.WinCount;
            TalkingDataFunc.ArenaBattleWin(money);
            // The previous rank is likewise taken from the cache before it is overwritten.
            var previousRank = UIDataManager.Instance.role.jjcRank;
            var currentRank = callback.jjcRank;
            var jjcscore = callback.jjcScore;
            UIDataManager.Instance.role = callback;
            newBattleWin.Instance.OpenPvpWin(previousRank, currentRank, jjcscore, backNum, money);
            // Sent after the result window opens, so challenge listeners refresh against the new
            // role data.
            Facade.Instance.SendNotification("REFRESH_CHALLENGE");
        }, delegate(string error)
        {
        });
    }

    /// <summary>
    /// 胜利判断-爬塔
    /// </summary>
    private void WinPaTa()
    {
        // Tower wins always report chapter 100 and a count of 1, with the stage taken from the
        // current enemy formation.
        var localWinInfo = new WinInfo()
        {
            Chapter = 100,
            Count = 1,
            TeamerId = DataSource.AidHeroRoleId,
            Stage = DataSource.CurrentEnemyZhen.Stage,
        };
        Cmds1.Win(localWinInfo, delegate (RewardConfig reward)
        {
            // Rewards are parsed from the message text and kept for display; this is the only path
            // that passes true to GetFightReward.
            DataSource.RewardForShow = UIDataManager.Instance.GetRewardFromString(reward.Message);
            DupPrizeView.WinPrize = reward.Win5Str;
            DataSource.GetFightReward(DataSource.RewardForShow, true);
            UIDataManager.Instance.AddRewardData(reward);
        }, null);
    }

    /// <summary>
    /// 胜利判断-历练
    /// </summary>

    private void WinLiLian()
    {
        var playerInfo = GameManager.Instace.GetExpSaveData_Player();
        var enemyInfo = GameManager.Instace.GetExpSaveData_Enemy();
        // Key 0 holds the player's cards and the stage key holds the enemy's; a stage of 0 would
        // repeat key 0 and the initializer would throw.
        var localcardInfo = new System.Collections.Generic.Dictionary<int, System.Collections.Generic.List<LiLianCardInfoConfig>>
        {
            {0, playerInfo}, {DataSource.CurrentEnemyZhen.Stage, enemyInfo}
        };
        // The reward request is chained inside the save callback, so it is sent only after the
        // card data is saved.
        Cmds1.SaveLiLianCardsInfo(localcardInfo, delegate (bool data)
        {
            // At a MaxLiLian of 9, battle config 3 is reset: each entry is replaced by a new
            // BattleConfig with the count kept, e.g. 5 entries become 5 defaults, then saved.
            if (UIDataManager.Instance.role.RoleInfo.MaxLiLian == 9)
            {
                var heroList = UIDataManager.Instance.GetBattleConfig(3);
                var count = heroList.Count;
                heroList.Clear();
                for (var i = 0; i < count; i++)
                {
                    heroList.Add(new BattleConfig());
                }
                UIDataManager.Instance.SaveBattleConfig();
            }
            Cmds1.WinToLiLian(DataSource.CurrentEnemyZhen.Stage.ToString(), DataSource.CurrentEnemyZhen.NPCid, delegate (RewardConfig list)
            {
                DataSource.RewardForShow = UIDataManager.Instance.GetRewardFromString(list.Message);
                DataSource.GetFightReward(DataSource.RewardForShow, false);
                // The mediator is told of the win after the rewards are stored for display.
                ExperienceMediator.Instance.Win();
                UIDataManager.Instance.AddRewardData(list);
            }, delegate (string error)
            {
                Debug.LogError("WinToLiLian error:" + error);
            });
        }, null);
    }

    /// <summary>
    /// Saves the same player and enemy card data as a win but sends no reward request; success does
    /// nothing.
    /// </summary>
    public void FailLiLian()
    {
        var playerInfo = GameManager.Instace.GetExpSaveData_Player();
        var enemyInfo = GameManager.Instace.GetExpSaveData_Enemy();
        var localcardInfo = new System.Collections.Generic.Dictionary<int, System.Collections.Generic.List<LiLianCardInfoConfig>>
        {
            {0, playerInfo}, {DataSource.CurrentEnemyZhen.Stage, enemyInfo}
        };
        Cmds1.SaveLiLianCardsInfo(localcardInfo, delegate (bool data) { }, delegate(string error)
        {
            Debug.LogError("历练失败CMD 发送失败:" + error);
        });
    }

    /// <summary>
    /// 胜利判断-仙族禁地
    /// </summary>
    private void WinXianZuZhiDi()
    {
        // Unlike Normal, the chapter comes from the current enemy formation rather than the UI
        // selection.
        var localWinInfo = new WinInfo()
        {
            Chapter = DataSource.CurrentEnemyZhen.Chapter,
            Count = 1,
            TeamerId = DataSource.AidHeroRoleId,
            Stage = DataSource.CurrentEnemyZhen.Stage,
        };
        Cmds1.Win(localWinInfo, delegate (RewardConfig data)
        {
            UIDataManager.Instance.AddRewardData(data);
        }, delegate(string error)
        {
            Debug.LogError("WinXianZuZhiDi error:" + error);
        });
    }

    /// <summary>
    /// Does nothing without a boss config; the damage is cast to int, dropping any fraction, and
    /// the remaining HP sent is 0.
    /// </summary>
    public void WinBoss()
    {
        if (Global.enimyCreateConfig != null)
        {
            // The win info is set before the request, ahead of the callback that opens the window.
            GameManager.Instace.NewBattleWin.SetWinInfo();
            Cmds1.WinToEnemy(Global.enimyCreateConfig._id, (int)DataSource.MakeDamageBoss, 0,
                delegate (RewardConfig callback) {
                    DataSource.GetTempRoleInfo(callback.roleInfo);
                    UIDataManager.Instance.AddRewardData(callback);
                    DataSource.RewardForShow = UIDataManager.Instance.GetRewardFromString(callback.Message);
                    DataSource.GetFightReward(DataSource.RewardForShow, false);
                    // Only this success path clears the config, so a repeated WinBoss call after
                    // success does nothing.
                    Global.enimyCreateConfig = null;
                    GameManager.Instace.NewBattleWin.OpenWin(false);
                },
                delegate (string error)
                {
                    // The config is still set here, since only success clears it.
                    Debug.LogError("WinToEnemy error" + Global.enimyCreateConfig._id);
                });
        }
    }

    /// <summary>
    /// Reports the boss's current HP instead of 0; without a config it loads the UI level instead.
    /// </summary>
    public void FightBossFail()
    {
        if (Global.enimyCreateConfig != null)
        {
            GameManager.Instace.NewBattleWin.SetWinInfo();
            Cmds1.WinToEnemy(Global.enimyCreateConfig._id, (int)DataSource.MakeDamageBoss, DataSource.Boss.RoleData.Hp_Current,
                delegate(RewardConfig callback) {
                    DataSource.GetTempRoleInfo(callback.roleInfo);
                    DataSource.RewardForShow = UIDataManager.Instance.GetRewardFromString(callback.Message);
                    DataSource.GetFightReward(DataSource.RewardForShow, false);
                    UIDataManager.Instance.AddRewardData(callback);
                    GameManager.Instace.NewBattleWin.OpenWin(true);
                },
                delegate (string error)
                {
                    Debug.LogError("WinToEnemy error" + Global.enimyCreateConfig._id);
                });
        }
        else
        {
            SceneControl.Instance.LoadUILevel(null);
        }

    }

    public void FengDiResult(int val)
    {
        // A positive value takes the win path and opens the window after the result returns; zero
        // or less sends the value with no callback.
        if(val>0)
        {
            newBattleWin.Instance.SetWinInfo();
            FengFieldData.Instance.fightResult(val, delegate(HarvestConfig result)
            {
                GameManager.Instace.CalculateSss();
                newBattleWin.Instance.OpenWin(false);
            });
        }else
        {
            FengFieldData.Instance.fightResult(val, null);
        }
    }

    /// <summary>
    /// Selects which branch FightWin takes.
    /// </summary>
    public enum WinModel
    {
        /// <summary>
        /// 普通战斗
        /// </summary>
        Normal,
        /// <summary>
        /// 爬塔战斗
        /// </summary>
        PaTa,
        /// <summary>
        /// PVP战斗
        /// </summary>
        Pvp,
        /// <summary>
        /// 历练战斗
        /// </summary>
        LiLian,
        /// <summary>
        /// 仙族禁地战斗
        /// </summary>
        XianZuZhiDi
    }
    
}
