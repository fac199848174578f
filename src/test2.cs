/*
 * Editor helper whose context-menu entries fire server commands for testing. They sell the first
 * owned equipment, run single and ten-card coin draws that add their rewards to UI data, and clear
 * chapters 1 to 7 stage by stage with three stars. It also applies TimeScale to Time.timeScale. A
 * coroutine adds 0.05 to Timer every 0.05 seconds; StartCount, StopCount or the bStart2 property
 * start and stop it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using PureMVC.Patterns;


public class test2 : MonoBehaviour
{

    /// <summary>
    /// Applied only when the game-speed menu entry runs.
    /// </summary>
    public float TimeScale;
    public float Timer = 0;
    /// <summary>
    /// Writing this field directly starts or stops nothing; only the bStart2 setter drives the
    /// counter.
    /// </summary>
    public bool _bStart;

    [ContextMenu("卖装备")]
    public void sellequment()
    {
        // Needs at least one equipment in the role list; only index 0 is sold, and the result is
        // ignored with no error callback.
        List<EquipmentSell> list = new List<EquipmentSell>() { new EquipmentSell() { EquipmentId = UIDataManager.Instance.role.AllEquipment[0].Id } };
        Cmds1.HandleEquipmentSell(list, (int para) => {
            return;
        }, null);
    }

    [ContextMenu("金币抽")]
    public void 金币抽()
    {
        Cmds1.GetNewCard(GetNewCardType.Coin, (RewardConfig para) => {
            UIDataManager.Instance.AddRewardData(para, false, false);
        }, null);
    }

    [ContextMenu("金币十连抽")]
    public void 金币十连抽()
    {
        Cmds1.GetNewCard(GetNewCardType.Coin10, (RewardConfig para) => {
            UIDataManager.Instance.AddRewardData(para, false, false);
        }, null);
    }

    [ContextMenu("通关第一章")]
    public void 通关第一章()
    {
        // i runs 1 to 8, so eight stages. Each Win is sent straight after its Fight call, not from
        // the fight callback as CmdTestFight does, and it adds Count = 1.
        for (int i = 1; i < 9; i++)
        {
            Cmds1.Fight(1, i, (FightCallBackConfig para) => {
                return;
            }, null);
            WinInfo _info = new WinInfo() { Stage = i, Chapter = 1, Star = 3,Count = 1 };
            Cmds1.Win(_info, (RewardConfig para) => {
                return;
            }, null);
        }

    }

    [ContextMenu("通关第二章")]
    public void 通关第二章()
    {
        // Same eight-stage Fight-then-Win loop as chapter 1, for chapter 2.
        for (int i = 1; i < 9; i++)
        {
            Cmds1.Fight(2, i, (FightCallBackConfig para) => {
                return;
            }, null);
            WinInfo _info = new WinInfo() { Stage = i, Chapter = 2, Star = 3, Count = 1 };
            Cmds1.Win(_info, (RewardConfig para) => {
                return;
            }, null);
        }
    }

    [ContextMenu("通关第三章")]
    public void 通关第三章()
    {
        for (int i = 1; i < 9; i++)
        {
            Cmds1.Fight(3, i, (FightCallBackConfig para) => {
                return;
            }, null);
            WinInfo _info = new WinInfo() { Stage = i, Chapter = 3, Star = 3, Count = 1 };
            Cmds1.Win(_info, (RewardConfig para) => {
                return;
            }, null);
        }
    }

    [ContextMenu("通关第四章")]
    public void 通关第四章()
    {
        for (int i = 1; i < 9; i++)
        {
            Cmds1.Fight(4, i, (FightCallBackConfig para) => {
                return;
            }, null);
            WinInfo _info = new WinInfo() { Stage = i, Chapter = 4, Star = 3, Count = 1 };
            Cmds1.Win(_info, (RewardConfig para) => {
                return;
            }, null);
        }
    }

    [ContextMenu("通关第五章")]
    public void 通关第五章()
    {
        for (int i = 1; i < 9; i++)
        {
            Cmds1.Fight(5, i, (FightCallBackConfig para) => {
                return;
            }, null);
            WinInfo _info = new WinInfo() { Stage = i, Chapter = 5, Star = 3, Count = 1 };
            Cmds1.Win(_info, (RewardConfig para) => {
                return;
            }, null);
        }
    }

    [ContextMenu("通关第六章")]
    public void 通关第六章()
    {
        for (int i = 1; i < 9; i++)
        {
            Cmds1.Fight(6, i, (FightCallBackConfig para) => {
                return;
            }, null);
            WinInfo _info = new WinInfo() { Stage = i, Chapter = 6, Star = 3, Count = 1 };
            Cmds1.Win(_info, (RewardConfig para) => {
                return;
            }, null);
        }
    }

    /// <summary>
    /// Chapter 7 is the last chapter these menu entries cover.
    /// </summary>
    [ContextMenu("通关第七章")]
    public void 通关第七章()
    {
        for (int i = 1; i < 9; i++)
        {
            Cmds1.Fight(7, i, (FightCallBackConfig para) => {
                return;
            }, null);
            WinInfo _info = new WinInfo() { Stage = i, Chapter = 7, Star = 3, Count = 1 };
            Cmds1.Win(_info, (RewardConfig para) => {
                return;
            }, null);
        }
    }

    [ContextMenu("游戏速度")]
    void 游戏速度()
    {
        // Affects all scaled time, including the WaitForSeconds in TimeCounter.
        Time.timeScale = TimeScale;
    }

    public void StartCount()
    {
        // Started by name so StopCoroutine with the same name can stop it. A second call starts
        // another counter, doubling the rate, and the stop by name ends them all.
        StartCoroutine("TimeCounter");
    }

    IEnumerator TimeCounter()
    {
        while (true)
        {
            // Adds the nominal wait rather than measured time, so Timer only approximates scaled
            // seconds.
            Timer += 0.05f;
            yield return new WaitForSeconds(0.05f);
        }
    }

    public void StopCount()
    {
        StopCoroutine("TimeCounter");
    }

    public bool bStart2
    {
        get { return _bStart; }
        // Setting true starts the counter and false stops it, even when the value is unchanged.
        set
        {
            _bStart = value;
            if(_bStart)
            {
                StartCoroutine("TimeCounter");
            }
            else
            {
                StopCoroutine("TimeCounter");
            }
        }
    }
}
