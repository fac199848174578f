/*
 * Picks lists of heroes for skills from either the owner's team or its current opponents, both
 * reached through RoleData.Team. GetBiShaSkillTargets stores the chosen side in EnemyOrPlayer,
 * dispatches on a numeric index to a selector, and saves a copy of the result in StoreTargets so
 * that index 0 can repeat the previous picks. The private SelectOwernOrEnmey reads EnemyOrPlayer,
 * so every selector that calls it depends on the side last set. A second path, GetSkillTarget,
 * takes the side as a Type value and returns a single hero instead of a list.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;

public class TargetSelect : MonoBehaviour
{
    [HideInInspector]
    public DataManager DataManager;


    [HideInInspector]
    public RoleData RoleData;
    [HideInInspector]
    public HeroManager HeroManager;
    [HideInInspector]
    public HeroManager MyRayHeros;

    /// <summary>
    /// 0 makes SelectOwernOrEnmey return the owner's team and any other value the current enemy
    /// heroes; it keeps whatever the last GetBiShaSkillTargets call stored.
    /// </summary>
    public int EnemyOrPlayer;//决定筛选的是哪个队友的副本

    /// <summary>
    /// Holds a copy of the last list returned by GetBiShaSkillTargets; LastTargets hands it back
    /// for index 0.
    /// </summary>
    public List<HeroManager> StoreTargets = new List<HeroManager>();

    void Awake()
    {
        // The components are looked up on the same GameObject; RoleData must be present because
        // nearly every selector reaches the teams through it.
        RoleData = GetComponent<RoleData>();
        HeroManager = GetComponent<HeroManager>();
        DataManager = GetComponent<DataManager>();
    }

    public List<HeroManager> GetBiShaSkillTargets( int type, int index)
    {

        List<HeroManager> list = new List<HeroManager>();//回调主角
        // Must be set before the switch, since the selectors read the side through
        // SelectOwernOrEnmey.
        EnemyOrPlayer = type;
        // An index outside 0 to 14 matches no case, so the empty list above is copied, stored and
        // returned.
        switch (index)
        {
            case 0://上一个目标
                list = LastTargets();
                break;
            case 1://【1目标作用】 对一名随机敌人作用
                list = RandomNum(1);
                break;
            case 2://【2目标作用】 对两名随机敌人作用
                list = RandomNum(2);
                break;
            case 3://【3目标作用】 对三名随机敌人作用
                list = RandomNum(3);
                break;
            case 4://【横排作用】 同一横排作用
                list = Horizontal();
                break;
            case 5://【全体作用】 我方全体作用
                list = All();
                break;
            case 6://【前排作用】 我方前排作用
                list = VerticalFront();
                break;
            case 7://【后排作用】 我方后排作用
                list = VerticalBack();
                break;
            case 8://【hp最高】 我方HP最高一名作用
                list = HpHight();
                break;
            case 9://【hp最低2】 我方HP最低作用
                list = Hplow();
                break;
            case 10 ://【攻击最高】 我方攻击最高一名作用
                list = HightAtk();
                break;
            case 11:////【hp满血最高】 我方HP满血最高一名作用
                list = HpMaxHight();
                break;
            case 12:////【当前对手】 作用于己方当前目标
                list = CurrentEnemy();
                break;
            case 13:////【作用自身】 作用于自己
                list = Owner();
                break;
            case 14:
                list = HpLowThree();
                break;
        }
        // Copying keeps StoreTargets apart from team lists that selectors such as All return
        // directly, so later changes to a team's membership do not alter the stored picks.
        List<HeroManager> NewList=new List<HeroManager>(list);
        StoreTargets = NewList;
        return NewList;
    }

    //上一个目标
    public List<HeroManager> LastTargets()
    {

        // Returns the stored list itself; GetBiShaSkillTargets then copies it, so index 0 repeats
        // the previous picks unchanged.
        return StoreTargets;
    }
    //作用自身
    public List<HeroManager> Owner()
    {
        // The list holds only this object's own HeroManager, whichever side is set.
        HeroManager myheros = this.HeroManager;
        List<HeroManager> list = new List<HeroManager>
        {
            myheros
        };

        return list;


    }
    /// <summary>
    /// 随机数
    /// </summary>
    public List<HeroManager> RandomNum(int num)
    {
        List<HeroManager> list;
        List<HeroManager> randomList = new List<HeroManager>();//回调主角
        list = SelectOwernOrEnmey();
        // When the team has num heroes or fewer, every one of them is returned in team order with
        // no randomness.
        if (list.Count <= num) {
            randomList = new List<HeroManager>(list);
            return randomList;
        }
        // Working on a copy lets picked heroes be removed so none is chosen twice, without
        // touching the team list.
        List<HeroManager> tempList = new List<HeroManager>(list);
        //随机选出num个
        for (int i = tempList.Count - 1; i >= 0; i--)
        {
            // Range with int bounds excludes the maximum, so the index stays valid as the copy
            // shrinks; the loop stops once num heroes are taken, e.g. 5 heroes and num 2 end after
            // two passes with 3 left.
            int randomIndex = UnityEngine.Random.Range(0, tempList.Count); //随机获取值在Count范围内的索引
            randomList.Add(tempList[randomIndex]);
            tempList.Remove(tempList[randomIndex]); //随机选中的值，从值序列中移除
            if (randomList.Count>num-1) {
                break;
            }
        }

        return randomList;
    }
    //随机2个目标  targetType: 0 我方，1，敌方
    public List<HeroManager> RandomTwo(int targetType)
    {
        List<HeroManager> list;
        List<HeroManager> randomList = new List<HeroManager>();//回调
        // Unlike RandomNum, the side comes from targetType: 0 the owner's team, 1 the current
        // enemies, anything else an empty list.
        switch (targetType)
        {
            case 0://我方
                list = this.RoleData.Team.MyHeros;
                break;
            case 1://敌方
                list = this.RoleData.Team.CurentEnemyHeros;
                break;
            default:
                list = new List<HeroManager>();
                break;
        }
        int ListCount = list.Count;
        // A single hero is returned alone.
        if (ListCount < 2 && ListCount > 0)
            return SelectFirst(list);
        int randomIndex0 = UnityEngine.Random.Range(0, ListCount); //随机获取值在Count范围内的索引
        int randomIndex1 = UnityEngine.Random.Range(0, ListCount);
        // If both draws hit the same index the first two heroes are used instead; e.g. with 4
        // heroes and draws 2 and 2 the result is heroes 0 and 1.
        if (randomIndex0 == randomIndex1)
        {
            randomIndex0 = 0;
            randomIndex1 = 1;
        }
        // An empty team returns the empty list before any indexing.
        if (list.Count == 0)//空队无作用目标
            return randomList;
        HeroManager myheros0 = list[randomIndex0];
        HeroManager myheros1 = list[randomIndex1];
        randomList.Add(myheros0);
        randomList.Add(myheros1);
        return randomList;


    }
    private List<HeroManager> SelectFirst(List<HeroManager> list)
    {
        List<HeroManager> TargetList = new List <HeroManager>
        {
            list[0]
        };
        return TargetList;
    }

    //随机3个目标   targetType: 0 我方，1，敌方
    public List<HeroManager> RandomThree(int targetType)
    {
        List<HeroManager> list;
        List<HeroManager> randomList = new List<HeroManager>();//回调
        switch (targetType)
        {
            case 0://我方
                list = this.RoleData.Team.MyHeros;
                break;
            case 1://敌方
                list = this.RoleData.Team.CurentEnemyHeros;
                break;
            default:
                list = new List<HeroManager>();
                break;
        }
        int ListCount = list.Count;
        // With fewer than three heroes this returns a copy of every hero in the team chosen by
        // targetType.
        if(ListCount< 3)
            return new List<HeroManager>(list);
        // With exactly three heroes the team list itself is returned rather than a copy, so
        // changes made to the result reach the team.
        if(ListCount==3)
        {
            randomList = list;
            return randomList;
        }
        int randomIndex0 = UnityEngine.Random.Range(0, ListCount); //随机获取值在Count范围内的索引
        int randomIndex1 = UnityEngine.Random.Range(0, ListCount);
        int randomIndex2= UnityEngine.Random.Range(0, ListCount);

        // Any repeat among the three draws falls back to the first three heroes in team order;
        // e.g. draws 4, 1, 4 from six heroes give heroes 0, 1 and 2.
        if (randomIndex0 == randomIndex1 || randomIndex0 == randomIndex2 || randomIndex1 == randomIndex2)
        {
            HeroManager myheros0 = list[0];
            HeroManager myheros1 = list[1];
            HeroManager myheros2 = list[2];
            randomList.Add(myheros0);
            randomList.Add(myheros1);
            randomList.Add(myheros2);
            return randomList;
        }
        HeroManager myheros00 = list[randomIndex0];
        HeroManager myheros11 = list[randomIndex1];
        HeroManager myheros21 = list[randomIndex2];
        randomList.Add(myheros00);
        randomList.Add(myheros11);
        randomList.Add(myheros21);
        return randomList;
    }


    /// <summary>
    /// Random1 to Random6 pass a fixed count to RandomNum, so they use the side left in
    /// EnemyOrPlayer by the last assignment.
    /// </summary>
    public List<HeroManager> Random1()
    {
        return RandomNum(1);
    }
    public List<HeroManager> Random2()
    {
        return RandomNum(2);
    }
    public List<HeroManager> Random3()
    {
        return RandomNum(3);

    }
    public List<HeroManager> Random4()
    {
        return RandomNum(4);
    }
    public List<HeroManager> Random5()
    {
        return RandomNum(5);
    }
    public List<HeroManager> Random6()
    {
        return RandomNum(6);
    }
    //横排
    public List<HeroManager> Horizontal()
    {
        List<HeroManager> list = SelectOwernOrEnmey();
        List<HeroManager> HorizontalList = new List<HeroManager>();

        // Seats 3 and below form one row and seats above 3 the other; the row matching this hero's
        // own seat is taken. If that row is empty on the chosen side the other row is used, so a
        // hero in seat 2 facing only seats 4 and 5 gets both of those.
        if (RoleData.Seat <= 3)
        {
            //查找位置小于等于3的
            HorizontalList =(from p in list where p.RoleData.Seat <= 3  select p).ToList();
            if (HorizontalList.Count == 0)
                HorizontalList = (from p in list where p.RoleData.Seat > 3 select p).ToList();
        }

        else
        {
            HorizontalList = (from p in list where p.RoleData.Seat > 3 select p).ToList();
            if (HorizontalList.Count == 0)
                HorizontalList = (from p in list where p.RoleData.Seat <= 3 select p).ToList();
        }

        return HorizontalList;

    }

    //全体
    public List<HeroManager> All()
    {
        // Returns the team list itself, not a copy.
        List<HeroManager> list = SelectOwernOrEnmey();
        return list;
    }
    /// <summary>
    /// 外部调用队伍
    /// </summary>
    /// <param name="targetType">targetType: 0 我方，1，敌方</param>
    public List<HeroManager> AllTargets(int targetType)
    {
        List<HeroManager> list;
        // Returns the live team list for 0 or 1 and a new empty list for any other value.
        switch (targetType)
        {
            case 0://我方
                list = this.RoleData.Team.MyHeros;
                break;
            case 1://敌方
                list = this.RoleData.Team.CurentEnemyHeros;
                break;
            default:
                list = new List<HeroManager>();
                break;
        }
        return list;
    }
    //前排作用
    public List<HeroManager> VerticalFront( )
    {
        List<HeroManager> list = SelectOwernOrEnmey();
        // Only seats 1 and 4 count as front, one per row; the result is empty if neither seat is
        // filled.
        var verticalFrontList = (from p in list  where p.RoleData.Seat == 1 || p.RoleData.Seat == 4 select p).ToList();
        return verticalFrontList;  
    }
    //后排作用
    public List<HeroManager> VerticalBack( )
    {
        List<HeroManager> returnList = new List<HeroManager>();
        List<HeroManager> list = SelectOwernOrEnmey();
        // Each row is sorted by seat and its last, highest seat is taken; e.g. row seats 1 and 3
        // give seat 3, while a row holding only seat 1 gives seat 1, the same hero VerticalFront
        // picks.
        var tempListSeat02 = (from p in list where p.RoleData.Seat <= 3 orderby p.RoleData.Seat select p).ToList();
        var tempListSeat35 = (from p in list where p.RoleData.Seat > 3 orderby p.RoleData.Seat select p).ToList();
        if (tempListSeat02.LastOrDefault() != null) returnList.Add(tempListSeat02.LastOrDefault());
        if (tempListSeat35.LastOrDefault() != null) returnList.Add(tempListSeat35.LastOrDefault());
        return returnList;
    }
    /// <summary>
    /// hp最高
    /// </summary>
    public List<HeroManager> HpHight( )
    {
        List<HeroManager> returnList = new List<HeroManager>();
        List<HeroManager> list = SelectOwernOrEnmey();
        // Max throws on an empty team; FirstOrDefault then returns the first hero in team order
        // that reaches the maximum, so ties go to the earlier hero.
        int hpmaxValue = list.Max(p => p.RoleData.Hp);
        var MaxHpHeros = list.FirstOrDefault(p => p.RoleData.Hp >= hpmaxValue);
        returnList.Add(MaxHpHeros);
        return returnList;
    }

    /// <summary>
    /// hp最低
    /// </summary>
    public List<HeroManager> Hplow( )
    {
        List<HeroManager> returnList = new List<HeroManager>();
        List<HeroManager> list = SelectOwernOrEnmey();
        // Same pattern with Min: the first hero in team order holding the lowest Hp wins ties, and
        // an empty team throws.
        int hpminValue = list.Min(p => p.RoleData.Hp);
        var minHpHeros = list.FirstOrDefault(p => p.RoleData.Hp <= hpminValue);
        returnList.Add(minHpHeros);
        return returnList;
    }

    /// <summary>
    /// hp满血最高
    /// </summary>
    public List<HeroManager> HpMaxHight( )
    {
        List<HeroManager> returnList = new List<HeroManager>();
        List<HeroManager> list = SelectOwernOrEnmey();
        // Ranks by HpMax, the full-health value, rather than current Hp.
        int hpMaxValue = list.Max(p => p.RoleData.HpMax);
        var hpMaxHeros = list.FirstOrDefault(p => p.RoleData.HpMax >= hpMaxValue);
        returnList.Add(hpMaxHeros);
        return returnList;
    }

    /// <summary>
    /// atk最高
    /// </summary>
    public List<HeroManager> HightAtk( )
    {
        List<HeroManager> returnList = new List<HeroManager>();
        List<HeroManager> list = SelectOwernOrEnmey();
        // ATK is compared as a double; ties go to the first hero in team order.
        double maxalue = list.Max(p => p.RoleData.ATK);
        var maxAtkHeros = list.FirstOrDefault(p => p.RoleData.ATK >= maxalue);
        returnList.Add(maxAtkHeros);
        return returnList;
    }
    /// <summary>
    /// 当前对手
    /// </summary>
    public List<HeroManager> CurrentEnemy()
    {
        // Takes the HeroManager from the object in RoleData.Target and ignores EnemyOrPlayer.
        var rockAsset = RoleData.Target.GetComponent<HeroManager>();
        List<HeroManager> tempList = new List<HeroManager>
        {
            rockAsset
        };
        return tempList;
    }
    public List<HeroManager> VerticalBackBoth() { return null;}
    /// <summary>
    /// 选定队伍
    /// </summary>
    private List<HeroManager> SelectOwernOrEnmey()
    {

        // Any value other than 0 selects the current enemy heroes.
        return  EnemyOrPlayer == 0 ? RoleData.Team.MyHeros : RoleData.Team.CurentEnemyHeros;

    }
    /// <summary>
    /// 最低血量三名
    /// </summary>
    public List<HeroManager> HpLowThree()
    {
        var list = new List<HeroManager>();
        var currentLists = SelectOwernOrEnmey();
        // The float cast gives a health fraction instead of integer division, so 30/100 (0.3)
        // sorts before 50/100 (0.5); OrderBy keeps team order for equal fractions and Take returns
        // fewer than three if the team is smaller.
        list = currentLists.OrderBy(p => (float) p.RoleData.Hp/p.RoleData.HpMax).Take(3).ToList();
        return list;
    }

    public void GetTongShuaiSkillTargets()
    {

    }

    /// <summary>
    /// CurrentEnemy matches a case but sets nothing, so it returns null; a value outside the enum
    /// throws ArgumentOutOfRangeException.
    /// </summary>
    public HeroManager GetSkillTarget(SkillType skillType,Type type)
    {
        HeroManager heroManager = null;
        switch (skillType)
        {

            case SkillType.RandomOne:
                heroManager = RandomOne(type);
                break;
            case SkillType.HpHight:
                heroManager = HpHightOne(type);
                break;
            case SkillType.Hplow:
                heroManager = HpLowOne(type);
                break;
            case SkillType.HpMaxHight:
                heroManager = HpMaxHightOne(type);
                break;
            case SkillType.HightAtk:
                heroManager = HightAtkOne(type);
                break;
            case SkillType.CurrentEnemy:
                break;
            default:
                throw new ArgumentOutOfRangeException("type");
        }

        return heroManager;
    }

    public HeroManager HpHightOne(Type type)
    {
        double currentHp = 0;
        HeroManager tempHeroManager = null;
        List<HeroManager> list;
        // Type.owner selects the owner's team; any other value selects the current enemies.
        if (type == Type.owner)
        {
            list = RoleData.Team.MyHeros;
        }
        else
        {
            list = RoleData.Team.CurentEnemyHeros;
        }
        // The loop runs from the last hero to the first with >=, so on ties the lowest index wins;
        // starting from 0, a hero with 0 Hp still qualifies, and an empty team returns null.
        for (int i = list.Count - 1; i >= 0; i--)
        {
            int hp = list[i].RoleData.Hp;
            if (hp >= currentHp)
            {
                currentHp = hp;
                tempHeroManager = list[i];
            }
        }

        return tempHeroManager;
    }

    public HeroManager RandomOne(Type type)
    {
        List<HeroManager> list;
        if (type == Type.owner)
        {
            list = RoleData.Team.MyHeros;
        }
        else
        {
            list = RoleData.Team.CurentEnemyHeros;
        }
        // Range excludes the upper bound, so the index is valid for any non-empty team; the team
        // must not be empty.
        int randomNum = UnityEngine.Random.Range(0, list.Count);

        HeroManager tempHeroManager = list[randomNum];
        return tempHeroManager;
    }

    public HeroManager HpLowOne(Type type)
    {
        // Starting at double.MaxValue lets the first hero examined always be taken; ties again go
        // to the lowest index, and an empty team returns null.
        double currentHp = double.MaxValue;
        HeroManager tempHeroManager = null;
        List<HeroManager> list;
        if (type == Type.owner)
        {
            list = RoleData.Team.MyHeros;
        }
        else
        {
            list = RoleData.Team.CurentEnemyHeros;
        }
        for (int i = list.Count - 1; i >= 0; i--)
        {
            int hp = list[i].RoleData.Hp;
            if (hp <= currentHp)
            {
                currentHp = hp;
                tempHeroManager = list[i];
            }
        }

        return tempHeroManager;
    }

    public List<HeroManager> HpLowOneMore(Type type,int num=0)
    {
        List < HeroManager > returnlist = type == Type.owner ? RoleData.Team.MyHeros : RoleData.Team.CurentEnemyHeros;

        // Sort reorders the team list in place, ascending by Hp, so the team's order changes for
        // every other user of that list.
        returnlist.Sort((x, y) => x.RoleData.Hp - y.RoleData.Hp);

        List<HeroManager>  targerlist= new List<HeroManager>();
        // A num above the team size returns every hero; the default num of 0 returns an empty
        // list.
        if (num > returnlist.Count)
        {
            targerlist.AddRange(returnlist);
        }
        else for (int i=0;i<num;i++)
        {
            targerlist.Add(returnlist[i]);

        }
        // Logs the name of each chosen hero.
        targerlist.ForEach(x => {Debug.Log("[quadenia:b]HpLowOneMore" + x.RoleData.Name); });
        return targerlist;
    }

    public HeroManager HpMaxHightOne(Type type)
    {
        double currentHp = 0;
        HeroManager tempHeroManager = null;
        List<HeroManager> list ;
        if (type == Type.owner)
        {
            list = RoleData.Team.MyHeros;
        }
        else
        {
            list = RoleData.Team.CurentEnemyHeros;
        }
        // Backward loop with >= gives ties to the lowest index; an empty team returns null.
        for (int i = list.Count - 1; i >= 0; i--)
        {
            // Compares HpMax, the full-health value.
            int hp = list[i].RoleData.HpMax;
            if (hp >= currentHp)
            {
                currentHp = hp;
                tempHeroManager = list[i];
            }
        }

        return tempHeroManager;
    }

    public HeroManager HightAtkOne(Type type)
    {
        double currentHp = 0;
        HeroManager tempHeroManager = null;
        List<HeroManager> list;
        if (type == Type.owner)
        {
            list = RoleData.Team.MyHeros;
        }
        else
        {
            list = RoleData.Team.CurentEnemyHeros;
        }
        // Same backward scan over ATK: ties go to the lowest index and an empty team returns null.
        for (int i = list.Count - 1; i >= 0; i--)
        {
            double hp = list[i].RoleData.ATK;
            if (hp >= currentHp)
            {
                currentHp = hp;
                tempHeroManager = list[i];
            }
        }

        return tempHeroManager;
    }


    /// <summary>
    /// Single-target modes read by GetSkillTarget.
    /// </summary>
    public enum SkillType
    {
        /// <summary>
        /// //1目标随机 对一名随机敌人作用
        /// </summary>
        RandomOne,
        /// <summary>
        /// hp最高
        /// </summary>
        HpHight,

        /// <summary>
        /// hp最低
        /// </summary>
        Hplow,

        /// <summary>
        /// hp满血最高
        /// </summary>
        HpMaxHight,

        /// <summary>
        /// atk最高
        /// </summary>
        HightAtk,
        /// <summary>
        /// 当前对手
        /// </summary>
        CurrentEnemy
    }

    /// <summary>
    /// Side for the single-target methods; owner means the hero's own team.
    /// </summary>
    public enum Type
    {
        owner,
        enemy
    }
}
