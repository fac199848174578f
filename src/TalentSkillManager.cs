/*
 * Applies talent effects to the heroes listed by the TeamManager on the same GameObject. Setup
 * assigns MyTeamManager, and every talent method reads the hero list through it, so Setup must run
 * before any talent. Each single-argument TalentN applies one effect. Each two-argument TalentN(i,
 * val) overload picks one of four effects by index i. An effect either changes hero stats at once
 * through SkillTool, or stores val in a field and subscribes a handler to a DataManager or
 * TeamManager event that reads that field later, or starts a repeating coroutine.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class TalentSkillManager:MonoBehaviour {
    public TeamManager MyTeamManager;

    #region 技能项

    public SkillItem SkillItem;
    #endregion
    public Action<HeroManager, DataManager, RoleData, List<GameObject>> TalentSkillAction;
    List<TalentConfig> TestData()
    {
       
        return null;
    }
    public void Setup()
    {
        // Replaces any MyTeamManager assigned earlier with the TeamManager on this GameObject,
        // which is null if there is none.
        MyTeamManager = GetComponent<TeamManager>();
        for (int i = MyTeamManager.MyHeros.Count - 1; i >= 0 ; i--)
        {
            var heroManager = MyTeamManager.MyHeros[i];
        }
	}
    #region
    /// <summary>
    /// Set only by Talent3(int) in this class.
    /// </summary>
    public int JiGaoYiChou;
    /// <summary>
    /// Only heroes whose RoleData.Type is 1 are changed. val is ignored here. A call with a single
    /// int argument resolves to this overload, not to Talent0(int, int).
    /// </summary>
    void Talent0(int val = 0)
    {
        Debug.Log("[wbx:g]领袖魅力:统帅免疫冰、雷、火、毒效果");
        for (int i = 0; i < MyTeamManager.MyHeros.Count; i++)
        {
            var roleData = MyTeamManager.MyHeros[i].GetComponent<RoleData>();
            if (roleData.Type != 1)
            {
                continue;
            }
            roleData.CanFired = false;
            roleData.CanFrozen = false;
            roleData.CanPoisoned = false;
            roleData.CanThundered = false;

        }
        
    }
    /// <summary>
    /// Applies to every hero with no Type filter, passing the same val to both the physical and
    /// skill damage calls.
    /// </summary>
    void Talent1(int val = 0)
    {
        for (int i = 0; i < MyTeamManager.MyHeros.Count; i++)
        {

            SkillTool.SubPhyDamagePoint(MyTeamManager.MyHeros[i], val);
            SkillTool.SubSkillDamagePoint(MyTeamManager.MyHeros[i], val);
        }
    }
    void Talent2(int val = 0)
    {
        for (int i = 0; i < MyTeamManager.MyHeros.Count; i++)
        {
            SkillTool.CriticalAdd_Change(MyTeamManager.MyHeros[i], val);
        }
    }
    /// <summary>
    /// Records val and marks every current hero with TalentSkill. Heroes added to MyHeros later are
    /// not marked.
    /// </summary>
    void Talent3(int val = 0)
    {
        JiGaoYiChou = val;
        for (int i = 0; i < MyTeamManager.MyHeros.Count; i++)
        {
            var roleData = MyTeamManager.MyHeros[i].RoleData;
            
            roleData.TalentSkill = true;
        }
    }
    #endregion
    /// <summary>
    /// 攻，命，物品数量, 平衡
    /// </summary>
    void Talent0(int i, int val)
    {
        // An i outside 0 to 3 matches no case, so the call does nothing.
        switch (i)
        {
            case 0:
                YongWu(val);
                break;
            case 1:
                JingZhun(val);
                break;
            case 2:
                MengLi(val);
                break;
            case 3:
                TongJia(val);
                break;
        }


    }
    /// <summary>
    /// 攻，命，物品数量, 平衡
    /// </summary>
    void Talent1(int i, int val)
    {
        switch (i)
        {
            case 0:
                TiaoXi(val);
                break;
            case 1:
                XiNa(val);
                break;
            case 2:
                ChongSheng(val);
                break;
            case 3:
                NiePan(val);
                break;
        }

    }


    void Talent2(int i, int val)
    {
        switch (i)
        {
            case 0:
                ShiXue(val);
                break;
            case 1:
                ChouHen(val);
                break;
            case 2:
                KuangLuan(val);
                break;
            case 3:
                FuChou(val);
                break;
        }
    }
    /// <summary>
    /// 攻，生存，时间，回合数
    /// </summary>
    void Talent3(int i, int val)
    {
        switch (i)
        {
            case 0:
                // Cases 0 and 1 are skipped when this GameObject is tagged "Enemy"; cases 2 and 3
                // apply to either side.
                if (this.tag == "Enemy")
                    return;
                ChunShu(val);
                break;
            case 1:
                if (this.tag == "Enemy")
                    return;

                LiLian(val);
                break;
            case 2:
                JingZhan(val);
                break;
            case 3:
                ShenJi(val);
                break;
        }



    }

    #region 第二行
    /// <summary>
    /// 天赋技能1,攻，命，物品数量, 平衡
    /// </summary>
    void YongWu(int val)
    {
        // Only heroes with RoleData.Type equal to 1 gain HpMax; the other heroes are skipped.
        foreach (var hero in MyTeamManager.MyHeros)
        {
            var roleData = hero.RoleData;
            if (roleData.Type != 1)
            {
                continue;
            }

            SkillTool.HpMax_Change(hero, val);
        }
    }
    /// <summary>
    /// 天赋技能1,攻，命，物品数量, 平衡
    /// </summary>
    void JingZhun(int val)
    {
        foreach (var hero in MyTeamManager.MyHeros)
        {
            var roleData = hero.RoleData;
            if (roleData.Type != 1)
            {
                continue;
            }

            SkillTool.Critical_Change(hero, val);          
        }
    }
    /// <summary>
    /// 天赋技能1,攻，命，物品数量, 平衡
    /// </summary>
    void MengLi(int val)
    {
        foreach (var hero in MyTeamManager.MyHeros)
        {
            var roleData = hero.RoleData;
            if (roleData.Type != 1)
            {
                continue;
            }

            SkillTool.ATK_ChangePoint(hero, val);
        }
    }
    /// <summary>
    /// 天赋技能1,攻，命，物品数量, 平衡
    /// </summary>
    void TongJia(int val)
    {
        foreach (var hero in MyTeamManager.MyHeros)
        {
            var roleData = hero.RoleData;
            // The inverse of MengLi's filter: every hero whose Type is not 1 gains attack, and
            // Type 1 heroes are skipped.
            if (roleData.Type == 1)
            {
                continue;
            }
            SkillTool.ATK_ChangePoint(hero, val);
        }
    }


    #endregion


    #region 第二行
    public int _tiaoXi;
    /// <summary>
    /// 天赋技能1,攻，命，物品数量, 平衡
    /// </summary>
    void TiaoXi(int val)
    {
        _tiaoXi = val;
        // Adds to a static total in DataSource, so calling TiaoXi twice with 5 raises it by 10,
        // while _tiaoXi keeps only the last value, 5.
        DataSource.HpRecover_WinStep += val;
        
    }

    public int _xiNa;
    /// <summary>
    /// 天赋技能1,攻，命，物品数量, 平衡
    /// </summary>
    void XiNa(int val)
    {
        _xiNa = val;
        // Each call adds another subscription per hero, so calling XiNa twice makes each kill run
        // Ef_XiNa twice. Heroes added to MyHeros afterwards get no subscription.
        for (int i = 0; i < MyTeamManager.MyHeros.Count; i++)
        {
            MyTeamManager.MyHeros[i].DataManager.CheckKillTargetNormal += new Action<HeroManager, DataManager, RoleData, List<HeroManager>>(Ef_XiNa);

        }
    }
    /// <summary>
    /// The arguments are ignored. A kill by any subscribed hero heals the whole team, so with 3
    /// heroes one kill makes 3 HpRecoverHpMAXPoint calls using the current _xiNa.
    /// </summary>
    void Ef_XiNa(HeroManager owner, DataManager dataManager, RoleData roleData, List<HeroManager> targetList)
    {
        for (int i = MyTeamManager.MyHeros.Count - 1; i >= 0; i--)
        {
            SkillTool.HpRecoverHpMAXPoint(MyTeamManager.MyHeros[i], _xiNa);
        }
    }
    /// <summary>
    /// 天赋技能1,攻，命，物品数量, 平衡
    /// </summary>
    public int _chongsheng;
    void ChongSheng(int val)
    {
        _chongsheng = val;
        // Passes the MyHeros list itself, so heroes added to or removed from it later are seen by
        // the coroutine.
        StartCoroutine(SChongSheng(MyTeamManager.MyHeros));

    }
    /// <summary>
    /// Loops forever and ends only when Unity stops the coroutine, for example when this object is
    /// disabled or destroyed.
    /// </summary>
    IEnumerator SChongSheng(List<HeroManager> targets )
    {
        while (true)
        {
            yield return new WaitForSeconds(3);
            // While the game is won or over, or DataSource.AnimationTimeNor is false, the whole
            // tick is skipped and the loop waits another 3 seconds.
            if (MyTeamManager.GameManager.GameWin || MyTeamManager.GameManager.GameOver || !DataSource.AnimationTimeNor)
            {
                continue;
            }
            for (int i = targets.Count - 1; i >= 0; i--)
            {
                // Heroes missing fewer than 20 HP are skipped. With HpMax 100, Hp 85 gives a gap
                // of 15 and is skipped, while Hp 70 gives a gap of 30 and is healed by _chongsheng
                // and given the HP buff.
                if (targets[i].RoleData.HpMax - targets[i].RoleData.Hp < 20)
                {
                    continue;
                }
                HeroManager target = targets[i];
                SkillTool.HpRecoverHpMAXPoint(target, _chongsheng);
                BuffSystem.AddBuff_EffectHp(target, 0);
            }
        }
    }

    public int _niePan;
    /// <summary>
    /// 天赋技能1,攻，命，物品数量, 平衡
    /// </summary>
    void NiePan(int val)
    {
        _niePan = val;
        // Sets the team's NiePan flag and subscribes Ef_NiePan to TalentNiePanAction.
        MyTeamManager.NiePan = true;
        MyTeamManager.TalentNiePanAction += new Action(Ef_NiePan);

    }
    /// <summary>
    /// Each time TalentNiePanAction fires, every hero gains _niePan in both attack and HpMax, so
    /// repeated firings stack.
    /// </summary>
    void Ef_NiePan()
    {
        for (int i = MyTeamManager.MyHeros.Count - 1; i >= 0; i--)
        {
            SkillTool.ATK_ChangePoint(MyTeamManager.MyHeros[i], _niePan);
            SkillTool.HpMax_Change(MyTeamManager.MyHeros[i], _niePan);
        }
    }

    public int _shiXue;
    /// <summary>
    /// 天赋技能1,攻，命，物品数量, 平衡
    /// </summary>
    void ShiXue(int val)
    {
        // In INFINITI mode this returns before storing val or subscribing, so ShiXue has no effect
        // there. KuangLuan checks the same mode.
        if (GameManager.GAMEMODE == GameManager.GameMODE.INFINITI)
        {
            return;
        }

        _shiXue = val;
        for (int i = 0; i < MyTeamManager.MyHeros.Count; i++)
        {
            MyTeamManager.MyHeros[i].DataManager.CheckKillTargetNormal += new Action<HeroManager, DataManager, RoleData, List<HeroManager>>(Ef_ShiXue);

        }

    }
    /// <summary>
    /// Every kill by any subscribed hero raises every hero's attack by _shiXue, so the bonus keeps
    /// growing with the kill count.
    /// </summary>
    void Ef_ShiXue(HeroManager owner, DataManager dataManager, RoleData roleData, List<HeroManager> targetList)
    {
        for (int i = MyTeamManager.MyHeros.Count - 1; i >= 0; i--)
        {
            SkillTool.ATK_ChangePoint(MyTeamManager.MyHeros[i], _shiXue);
        }
    }
    public int _chouHen;
    /// <summary>
    /// 天赋技能1,攻，命，物品数量, 平衡
    /// </summary>
    void ChouHen(int val)
    {
        _chouHen = val;
        for (int i = 0; i < MyTeamManager.MyHeros.Count; i++)
        {
            // Subscribes to CheckDie instead of a kill event. ChouHen's bonus therefore builds up
            // as subscribed heroes die, and dead heroes still in MyHeros also receive it.
            MyTeamManager.MyHeros[i].DataManager.CheckDie+= new Action<HeroManager, DataManager, RoleData, List<HeroManager>>(Ef_ChouHen);
        }

    }
    void Ef_ChouHen(HeroManager owner, DataManager dataManager, RoleData roleData, List<HeroManager> targetList)
    {
        for (int i = MyTeamManager.MyHeros.Count - 1; i >= 0; i--)
        {
            SkillTool.ATK_ChangePoint(MyTeamManager.MyHeros[i], _chouHen);
        }
    }
    
    public int _kuangLuan;
    /// <summary>
    /// 天赋技能1,攻，命，物品数量, 平衡
    /// </summary>
    void KuangLuan(int val)
    {
        if (GameManager.GAMEMODE == GameManager.GameMODE.INFINITI)
        {
            return;
        }
        _kuangLuan = val;
        for (int i = 0; i < MyTeamManager.MyHeros.Count; i++)
        {
            MyTeamManager.MyHeros[i].DataManager.CheckKillTargetNormal += new Action<HeroManager, DataManager, RoleData, List<HeroManager>>(Ef_KuangLuan);

        }
    }
    /// <summary>
    /// Uses ATKS_Change, a different stat call from ShiXue's ATK_ChangePoint, for the same kill
    /// trigger.
    /// </summary>
    void Ef_KuangLuan(HeroManager owner, DataManager dataManager, RoleData roleData, List<HeroManager> targetList)
    {
        for (int i = MyTeamManager.MyHeros.Count - 1; i >= 0; i--)
        {
            SkillTool.ATKS_Change(MyTeamManager.MyHeros[i], _kuangLuan);
        }
    }

    
    public int _fuChou;
    void FuChou(int val)
    {
        _fuChou = val;
        for (int i = 0; i < MyTeamManager.MyHeros.Count; i++)
        {
            // Uses the CheckDie event like ChouHen, but applies the bonus through ATKS_Change, the
            // stat KuangLuan uses.
            MyTeamManager.MyHeros[i].DataManager.CheckDie += new Action<HeroManager, DataManager, RoleData, List<HeroManager>>(Ef_FuChou);
        }

    }
    void Ef_FuChou(HeroManager owner, DataManager dataManager, RoleData roleData, List<HeroManager> targetList)
    {
        for (int i = MyTeamManager.MyHeros.Count - 1; i >= 0; i--)
        {
            SkillTool.ATKS_Change(MyTeamManager.MyHeros[i], _fuChou);
        }
    }
    #endregion
    #region 3
    public int _chouShu;
    /// <summary>
    /// 天赋技能1,攻，命，物品数量, 平衡
    /// </summary>
    void ChunShu(int val)
    {
        _chouShu = val;
        // The effect runs only when TeamManager invokes TalentChunShuAction. Each call to ChunShu
        // adds one more subscription.
        MyTeamManager.TalentChunShuAction += new Action(Ef_ChunShu);
    }
    /// <summary>
    /// Each firing applies CdFightUpMiao with _chouShu to every hero in MyHeros at that moment.
    /// </summary>
    void Ef_ChunShu()
    {
        for (int i = MyTeamManager.MyHeros.Count - 1; i >= 0; i--)
        {
            SkillTool.CdFightUpMiao(MyTeamManager.MyHeros[i], _chouShu);
        }
    }

    
    public int _liLian;
    /// <summary>
    /// 天赋技能1,攻，命，物品数量, 平衡
    /// </summary>
    void LiLian(int val)
    {
        _liLian = val;
        foreach (HeroManager item in MyTeamManager.MyHeros)
        {
            // Uses the same per-hero kill event as XiNa. Each kill then applies CdFightUpMiao with
            // _liLian to the whole team.
            item.DataManager.CheckKillTargetNormal += new Action<HeroManager, DataManager, RoleData, List<HeroManager>>(Ef_LiLian);
        }
    }
    void Ef_LiLian(HeroManager owner, DataManager dataManager, RoleData roleData, List<HeroManager> targetList)
    {
        for (int i = MyTeamManager.MyHeros.Count - 1; i >= 0; i--)
        {
            SkillTool.CdFightUpMiao(MyTeamManager.MyHeros[i], _liLian);
        }
    }
    public int _jingZhan;
    /// <summary>
    /// 天赋技能1,攻，命，物品数量, 平衡
    /// </summary>
    void JingZhan(int val)
    {
        // Applied once, immediately, to the heroes present now. Heroes added to MyHeros later do
        // not receive it.
        _jingZhan = val;
        for (int i = MyTeamManager.MyHeros.Count - 1; i >= 0; i--)
        {
            SkillTool.CriticalSkill_Change(MyTeamManager.MyHeros[i], _jingZhan);
        }

    }
    public int _shenJi;
    /// <summary>
    /// 天赋技能1,攻，命，物品数量, 平衡
    /// </summary>
    void ShenJi(int val)
    {
        // Like JingZhan, this is a one-time change through ASkill_Change with no event
        // subscription, so calling ShenJi again applies it again.
        _shenJi = val;
        for (int i = MyTeamManager.MyHeros.Count - 1; i >= 0; i--)
        {
            SkillTool.ASkill_Change(MyTeamManager.MyHeros[i], _shenJi);
        }
    }
    #endregion
}
