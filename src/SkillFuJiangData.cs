/*
 * Applies a hero's SkillFuJiang effect in battle. GetFuJiangJiNeng hands out FuJiangAllInOne,
 * which reads the owner's SkillFuJiang record. It picks one effect method by SkillViceId through
 * GetMyFuJiangSkill, picks the allied heroes it touches by SkillTargetType through GetMyTargets,
 * and calls the effect with the owner's two SkillDataSpecial values. Each effect either changes
 * stats at once through SkillTool or RoleData fields, or subscribes handlers to the targets'
 * DataManager events (hit, damage taken, kill, critical, partner death) so it acts later in
 * combat. Timed effects run as coroutines on this component, and Unity stops those if its
 * GameObject is deactivated. The chosen effect, a damage accumulator and a speed-boost flag live
 * in fields shared by every hero this one component serves.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class SkillFuJiangData : MonoBehaviour
{
	/// <summary>
	/// Supplies the on-hit handlers, AtkXiXue and the AddAttackBuff methods, that XiXue, XiXuePoint
	/// and the AtkAdd effects subscribe. It is hidden from the Inspector, so it has to be assigned
	/// from code before those effects run.
	/// </summary>
	[HideInInspector]public SkillItem SkillItem;
	private Dictionary<string, Action<HeroManager, DataManager, RoleData, List<HeroManager>>> _fuJiangSkill;
	/// <summary>
	/// Running total used by SCaoRen: fractions of max HP taken as damage, summed over every hit on
	/// every hero that has SCaoRen subscribed, and reset to zero when the threshold triggers.
	/// </summary>
	private double _valueCaoRen;
	/// <summary>
	/// True while an IsAtkThree coroutine is running; AtkThree checks it so no second boost starts
	/// until the current one has been taken off again.
	/// </summary>
	private bool _bGanNing;
	/// <summary>
	/// Effect picked by GetMyFuJiangSkill for the current call, invoked as (owner, value1, value2,
	/// targets), where value1 and value2 are the owner's SkillDataSpecial[0] and [1].
	/// </summary>
	private Action<HeroManager, int, int, IEnumerable<HeroManager>> MyFuJiangSkill;
	public void Setup()
	{
	}

	/// <summary>
	/// Returns the same handler for every hero and does not read its parameter; the per-hero choice
	/// happens inside FuJiangAllInOne from the owner passed to it.
	/// </summary>
	public Action<HeroManager, DataManager, RoleData, List<HeroManager>> GetFuJiangJiNeng(HeroManager o)
	{
		return FuJiangAllInOne;
	}
	/// <summary>
	/// Runs once per activation. The kill reward from killOneJueXingUp is hooked even when the id
	/// matched no effect. The dataManager, roleData and target arguments are not read here.
	/// </summary>
	private void FuJiangAllInOne(HeroManager owner, DataManager dataManager, RoleData roleData, List<HeroManager> target)
	{
		var log = owner.RoleData.SkillFuJiang;
		// The bonus is stored in a field, not a local. It is cleared first, so an id with no
		// matching case leaves it null.
		MyFuJiangSkill = null;
		GetMyFuJiangSkill(log.SkillViceId);
		// Targets are chosen before the effect runs, but most selectors return deferred LINQ
		// queries, so the roster is actually read when the effect enumerates it.
		var SkillTarget =GetMyTargets(owner,log.SkillTargetType);
		// The owner's SkillDataSpecial needs at least two entries here, since indices 0 and 1
		// become value1 and value2 for every effect.
		if(MyFuJiangSkill!=null)MyFuJiangSkill(owner,owner.RoleData.SkillDataSpecial[0],owner.RoleData.SkillDataSpecial[1],SkillTarget);
		killOneJueXingUp(owner);
		// Stores the applied effect id and target type on the owner after the effect has run.
		owner.RoleData.SpecialNum = log.SkillViceId;
		owner.RoleData.SpecialTargetNum = log.SkillTargetType;
	}

	/// <summary>
	/// Each call adds a new handler, so running FuJiangAllInOne twice for the same owner makes
	/// every kill count twice. Heroes with IsBeiDongSkill equal to 1 gain 20 JueXingCount per kill.
	/// Others get SkillTool.CdFightUp by 20, and when the owner is DataSource.Boss the boss plot
	/// manager's skill cooldown is also sped up by 20.
	/// </summary>
	private void killOneJueXingUp(HeroManager owner)
	{
		if(owner.RoleData.IsBeiDongSkill == 1)
		{
			owner.DataManager.CheckKillTargetNormal += (myowner, y, z, w) => {
				owner.RoleData.JueXingCount += 20;
			};
		}
		else
		{
			owner.DataManager.CheckKillTargetNormal += (myowner, y, z, w) => {
				if(owner == DataSource.Boss){
					owner.GameManager.PlotManagerBoss.SkillCdUpSpeed(20);
				}
				SkillTool.CdFightUp(owner, 20);
			};
		}
	}
	/// <summary>
	/// Hooked to CheckDF by GiveBackWithHp. Each hit adds HurtDamage plus HurtSkillDamage as a
	/// fraction of HpMax, rounded to two places, to _valueCaoRen. When the total reaches
	/// SkillDataSpecial[0] percent of the roleData argument, every enemy takes SkillDataSpecial[1]
	/// percent of the owner's Hp_Max and the total restarts. Example: 150 damage on 1000 max HP
	/// adds 0.15; with [0] = 40 the third such hit reaches 0.45, past 0.4, and with [1] = 10 each
	/// enemy takes 100.
	/// </summary>
	private void SCaoRen(HeroManager owner, DataManager dataManager, RoleData roleData, List<HeroManager> targetList)
	{
		var hurt = Math.Round((owner.RoleData.HurtDamage + owner.RoleData.HurtSkillDamage) / owner.RoleData.HpMax, 2);
		_valueCaoRen += hurt;
		var hpRec = (int)(owner.RoleData.Hp_Max * roleData.SkillDataSpecial[1] * 0.01f);
		var enemyTargets = owner.RoleData.Team.CurentEnemyTeam.MyHeros;
		if (_valueCaoRen >= roleData.SkillDataSpecial[0] * 0.01f)
		{
			// Walking from the last index down keeps the indices still to visit valid even if the
			// list shrinks at or after i during the loop.
			for (int i = enemyTargets.Count - 1; i >= 0; i--)
			{
				SkillTool.DamageHpImmediatet(enemyTargets[i], hpRec, owner);
			}
			_valueCaoRen = 0f;
		}
	}

	/// <summary>
	/// Hooked to CheckDF by HurtCureFront. Each other team member in seat 1 or 4 is healed by
	/// SkillDataSpecial[0] percent of the damage the owner just took, truncated to int, and gets
	/// the HP buff effect. The owner itself is skipped even when it sits in one of those seats.
	/// Example: HurtDamage 200 with [0] = 25 heals each front ally by 50.
	/// </summary>
	private void SDaQiao(HeroManager owner, DataManager dataManager, RoleData roleData, List<HeroManager> targetList)
	{
		var targets = owner.RoleData.Team.MyHeros;
		for (int i = targets.Count - 1; i >= 0; i--)
		{
			if (targets[i].RoleData.Seat == 1 || targets[i].RoleData.Seat == 4)
			{
				if (targets[i] == owner)
				{
					continue;
				}
				var rec = owner.RoleData.HurtDamage * roleData.SkillDataSpecial[0] * 0.01f;
				SkillTool.HpRecover(targets[i], (int)rec, owner);
				BuffSystem.AddBuff_EffectHp(targets[i]);
			}
		}
	}

	//目标种类：0 自身 1我方全体 2我方同一行 3我方同一列 4我方前排 5我方女性 6我方战士 7 我方射手 8 我方法师 9 我方蜀 10我方魏 11我方吴 12我方群 
	private IEnumerable<HeroManager> GetMyTargets(HeroManager owner,int num)
	{
		// Maps the target type to an ally selector as listed above, and any other number yields
		// null. Except for type 0, every selector keeps only the first TargetNum + 1 heroes of the
		// team list before filtering.
		switch(num){
			case 0:return GetMyHero(owner);
			case 1:return GetMyHeros(owner);
			case 2:return GetRowHeros(owner);
			case 3:return GetColumnHeros(owner);
			case 4:return GetFrontHeros(owner);
			case 5:return GetMyHerosInFemale(owner);
			case 6:return GetMyHerosInWarrior(owner);
			case 7:return GetMyHerosInAncher(owner);
			case 8:return GetMyHerosInMage(owner);
			case 9:return GetMyHerosInShu(owner);	
			case 10:return GetMyHerosInWei(owner);	
			case 11:return GetMyHerosInWu(owner);	
			case 12:return GetMyHerosInQun(owner);
			default:return null;
		}
	}
	//我方前排
	private IEnumerable<HeroManager> GetFrontHeros(HeroManager owner)
	{
		var allHeros = owner.RoleData.Team.MyHeros;
		// TakeWhile stops at the first index past TargetNum, so with TargetNum = 2 only list
		// positions 0 to 2 are considered, and seats 1 and 4 then count as the front. The query is
		// deferred, so TargetNum and seats are read when it is enumerated, not here.
		var Target = allHeros.TakeWhile((hero, i) => i <= owner.RoleData.TargetNum).Where(x => x.RoleData.Seat == 1 || x.RoleData.Seat == 4);
		return Target;
	}

	private IEnumerable<HeroManager> GetMyHerosInFemale(HeroManager owner)
	{
		var allHeros = owner.RoleData.Team.MyHeros;
		var targets = allHeros.TakeWhile((heroManager, index) => index <= owner.RoleData.TargetNum).Where(x=>x.RoleData.Sex == 1);
		return targets;
	}

	private IEnumerable<HeroManager> GetMyHerosInAncher(HeroManager owner)
	{
		var allHeros = owner.RoleData.Team.MyHeros;
		// Character values follow the same coding AttackMany uses: 0 selects the fighter attack
		// mode, 1 the archer one and 2 the wizard one.
		var targets = allHeros.TakeWhile((heroManager, index) => index <= owner.RoleData.TargetNum).Where(x=>x.RoleData.Character == 1);
		return targets;
	}

	private IEnumerable<HeroManager> GetMyHerosInMage(HeroManager owner)
	{
		var allHeros = owner.RoleData.Team.MyHeros;
		var targets = allHeros.TakeWhile((heroManager, index) => index <= owner.RoleData.TargetNum).Where(x=>x.RoleData.Character == 2);
		return targets;
	}

	private IEnumerable<HeroManager> GetMyHerosInWarrior(HeroManager owner)
	{
		var allHeros = owner.RoleData.Team.MyHeros;
		var targets = allHeros.TakeWhile((heroManager, index) => index <= owner.RoleData.TargetNum).Where(x=>x.RoleData.Character == 0);
		return targets;
	}
	private IEnumerable<HeroManager> GetMyHerosInShu(HeroManager owner)
	{
		var allHeros = owner.RoleData.Team.MyHeros;
		var targets = allHeros.TakeWhile((heroManager, index) => index <= owner.RoleData.TargetNum).Where(x=>x.RoleData.Country == 1);
		return targets;
	}
	private IEnumerable<HeroManager> GetMyHerosInWei(HeroManager owner)
	{
		var allHeros = owner.RoleData.Team.MyHeros;
		// Wei is Country 3 and Wu below is Country 2, so the country codes do not follow the order
		// of target types 9 to 12.
		var targets = allHeros.TakeWhile((heroManager, index) => index <= owner.RoleData.TargetNum).Where(x=>x.RoleData.Country == 3);
		return targets;
	}
	private IEnumerable<HeroManager> GetMyHerosInWu(HeroManager owner)
	{
		var allHeros = owner.RoleData.Team.MyHeros;
		var targets = allHeros.TakeWhile((heroManager, index) => index <= owner.RoleData.TargetNum).Where(x=>x.RoleData.Country == 2);
		return targets;
	}
	private IEnumerable<HeroManager> GetMyHerosInQun(HeroManager owner)
	{
		var allHeros = owner.RoleData.Team.MyHeros;
		var targets = allHeros.TakeWhile((heroManager, index) => index <= owner.RoleData.TargetNum).Where(x=>x.RoleData.Country == 4);
		return targets;
	}
	private IEnumerable<HeroManager> GetMyHero(HeroManager owner)
	{
		// A fresh one-element list holding only the owner; the TargetNum limit does not apply.
		var target=new List<HeroManager>{owner};
		return target;
	}

	//我方第几列
	private IEnumerable<HeroManager> GetColumnHeros(HeroManager owner)
	{
		var allHeros = owner.RoleData.Team.MyHeros;
		// A column is the owner's seat and the seats three places before and after it, for example
		// seats 2 and 5.
		var colum = allHeros.TakeWhile((hero, index) => index <= owner.RoleData.TargetNum).Where(x => x.RoleData.Seat == (owner.RoleData.Seat+3) || x.RoleData.Seat == (owner.RoleData.Seat-3) || x.RoleData.Seat == owner.RoleData.Seat);
		return colum;
	}
	//我方第几行
	private List<HeroManager> GetRowHeros(HeroManager owner)
	{
		var allHeros = owner.RoleData.Team.MyHeros;
		// Materialised with ToList, unlike the other selectors, so this selection is fixed at the
		// moment GetMyTargets runs.
		var row = allHeros.TakeWhile((hero, index) => index <= owner.RoleData.TargetNum).Where(x => x.RoleData.Row == owner.RoleData.Row).ToList();
		return row;
	}
	//我方前几个
	private IEnumerable<HeroManager> GetMyHeros(HeroManager owner)
	{
		var allHeros = owner.RoleData.Team.MyHeros;
		// Keeps the first TargetNum + 1 allies with no further filter; TargetNum = 0 means only
		// the first hero in the list.
		var limitHeros = allHeros.TakeWhile((heroManager, index) => index <= owner.RoleData.TargetNum);
		return limitHeros;
	}
	//目标种类：0 当前目标 1目标同一行 2目标同一列 3敌方全体
	private IEnumerable<HeroManager> GetTarget(HeroManager owner)
	{
		// Wraps the owner's current Target in a one-element list; that element is null when the
		// owner has no Target.
		var target=new List<HeroManager>{owner.RoleData.Target};
		return target;
	}
	//目标种类：0 当前目标 1目标同一行 2目标同一列 3敌方全体
	private IEnumerable<HeroManager> GetTargetRow(HeroManager owner)
	{	
		var allHeros = owner.RoleData.Team.CurentEnemyTeam.MyHeros;
		// Filters the enemy team by the owner's own Row, not by the row of the owner's Target.
		var targetRow = allHeros.TakeWhile((t, index) => index <= owner.RoleData.TargetNum).Where(x => x.RoleData.Row == owner.RoleData.Row);
		return targetRow;
	}

	private IEnumerable<HeroManager> GetTargetColumn(HeroManager owner)
	{
		var allHeros = owner.RoleData.Team.CurentEnemyTeam.MyHeros;
		// The column is built around the seat of the owner's current Target, with the same seat
		// plus or minus 3 rule as GetColumnHeros, so Target has to be set when this query is
		// enumerated.
		var targetColumn = allHeros.TakeWhile((t, index) => index <= owner.RoleData.TargetNum).Where(x => x.RoleData.Seat == owner.RoleData.Target.RoleData.Seat + 3 || x.RoleData.Seat == owner.RoleData.Target.RoleData.Seat - 3 || x.RoleData.Seat == owner.RoleData.Target.RoleData.Seat);
		return targetColumn;
	}

	private IEnumerable<HeroManager> GetAllEnemy(HeroManager owner)
	{
		var allHeros = owner.RoleData.Team.CurentEnemyTeam.MyHeros;
		var targetAllEnemy = allHeros.TakeWhile((t, index) => index <= owner.RoleData.TargetNum);
		return targetAllEnemy;
	}

	//1. 功能函数：给其他武将体力上限增加X点。
	private void HpUp(HeroManager owner, int value1,int value2, IEnumerable<HeroManager> target)
	{
		// Like every effect below, value1 is the owner's SkillDataSpecial[0], value2 its
		// SkillDataSpecial[1], and the change goes to each hero in target.
		foreach (var item in target)
		{
			SkillTool.HpMax_Change(item, value1);
		}
	}
	//2. 功能函数：给其他武将物理攻击力增加X点。
	private void AtkUp(HeroManager owner, int value1,int value2, IEnumerable<HeroManager> target)
	{
		foreach (var item in target)
		{
			SkillTool.ATK_ChangePoint(item, value1);
		}
	}
	//3. 功能函数：给其他武将攻击速度上限增加X点
	private void AtkSup(HeroManager owner, int value1,int value2, IEnumerable<HeroManager> target)
	{
		foreach (var item in target)
		{
			SkillTool.ATKS_Change(item, value1);
		}
	}
	//4.	  功能函数：给其他武将增加X点暴击
	private void Critical(HeroManager owner, int value1,int value2, IEnumerable<HeroManager> target)
	{
		foreach (var item in target)
		{
			SkillTool.Critical_Change(item, value1);
		}
	}
	//4.	  功能函数：给其他武将增加X点技能暴击
	private void SkillCritical(HeroManager owner, int value1,int value2, IEnumerable<HeroManager> target)
	{
		foreach (var item in target)
		{
			SkillTool.CriticalSkill_Change(item, value1);
		}
	}
	//5.	  功能函数：给其他武将增加X点吸血
	private void XiXue(HeroManager owner, int value1,int value2, IEnumerable<HeroManager> target)
	{
		foreach (var item in target)
		{
			// Adds to JustXiXue, so repeated applications stack, and subscribes SkillItem.AtkXiXue
			// again on every call, so the handler can end up attached more than once.
			item.RoleData.JustXiXue += value1;
			item.DataManager.CheckAfterHitEnemy += SkillItem.AtkXiXue;
		}
	}

	//6.	  功能函数：给其他武将增加X%中毒
	private void AtkAddPosion(HeroManager owner, int value1, int value2, IEnumerable<HeroManager> target)
	{
		foreach (var item in target)
		{
			// Raises OddsPoison by value1 and adds SkillItem.AddAttackBuffPoison to the after-hit
			// event. Each call subscribes it again; the ice, fire and thunder versions below work
			// the same way.
			item.RoleData.OddsPoison += value1;
			item.DataManager.CheckAfterHitEnemy += SkillItem.AddAttackBuffPoison;
		}
	}
	//9.	  功能函数：给其他武将增加X%冰冻
	private void AtkAddIce(HeroManager owner, int value1,int value2, IEnumerable<HeroManager> target)
	{
		foreach (var item in target)
		{
			item.RoleData.OddsIce += value1;
			item.DataManager.CheckAfterHitEnemy += SkillItem.AddAttackBuffIce;
		}
	}
	//8.	  功能函数：给其他武将增加X%火焰
	private void AtkAddFire(HeroManager owner, int value1,int value2, IEnumerable<HeroManager> target)
	{
		foreach (var item in target)
		{
			item.RoleData.OddsFire += value1;
			item.DataManager.CheckAfterHitEnemy += SkillItem.AddAttackBuffFire;
		}
	}
	//7.	  功能函数：给其他武将增加X%雷击
	private void AtkAddThunder(HeroManager owner, int value1,int value2, IEnumerable<HeroManager> target)
	{
		foreach (var item in target)
		{
			item.RoleData.OddsThunder += value1;
			item.DataManager.CheckAfterHitEnemy += SkillItem.AddAttackBuffThunder;
		}
	}
	//10.	  功能函数：给其他武将设置多目标攻击
	private void AttackMany(HeroManager owner, int value1,int value2, IEnumerable<HeroManager> target) 
	{
		// TargetNum is set to value2 - 1 because the selectors keep indices 0 to TargetNum: value2
		// = 3 gives TargetNum = 2, three heroes. Character 0, 1 and 2 pick the fighter, archer and
		// wizard attack modes with value1, after the owner's MyHitype is copied. Any other
		// Character value leaves the hero unchanged.
		foreach (var item in target)
		{
			switch (item.RoleData.Character)
			{
				case 0:
					item.RoleData.TargetNum = value2 - 1;
					item.DataManager.MyHitType = owner.RoleData.MyHitype;//把英雄被动技能中Hit类型赋值给武将的Hitype
					item.DataManager.SetAttackMode_Fighterhit2(value1);
					break;
				case 1:
					item.RoleData.TargetNum = value2 - 1;
					item.DataManager.MyHitType = owner.RoleData.MyHitype;
					item.DataManager.SetAttackMode_ArcherHit2(value1);
					break;
				case 2:
					item.RoleData.TargetNum = value2 - 1;
					item.DataManager.MyHitType = owner.RoleData.MyHitype;
					item.DataManager.SetAttackMode_WizardHit1(value1);
					break;//攻击力设置
			}
		}
	}
	//40.	  功能函数：多目标攻击并增加X%雷击
	private void AttackManyAndThunder(HeroManager owner, int value1,int value2, IEnumerable<HeroManager> target) 
	{
		// Materialised once because AttackMany changes TargetNum, which the deferred selectors
		// read while enumerating, so both calls act on the same heroes. value1 serves both as the
		// attack-mode value and as the thunder odds.
		var targets = target.ToList();
		AttackMany(owner, value1, value2, targets);
		AtkAddThunder(owner, value1, value2, targets);
	}
	//11.	  功能函数：给其他武将增加X%闪避
	private void DodgeUp(HeroManager owner, int value1,int value2, IEnumerable<HeroManager> target)
	{
		foreach (var target_ in target)
		{
			SkillTool.Dodge_Change(target_, value1);
		}
	}
	//12.	  功能函数：伤害增加自身X%当前血量
	private void AtkWithHpDamage(HeroManager owner, int value1,int value2, IEnumerable<HeroManager> target)
	{
		foreach (var target_ in target)
		{
			// Plain assignment replaces any handler already on CheckBeforePassDamage, unlike the
			// += used elsewhere. It adds value1 percent of the attacker's own current Hp to
			// PassDamage, truncated: Hp 1200 with value1 5 adds 60.
			target_.DataManager.CheckBeforePassDamage = (me, y, u,  z) => {
				double tempDam = me.RoleData.PassDamage + me.RoleData.Hp * value1 * 0.01;
						me.RoleData.PassDamage = (int)tempDam;
			};
		}
	}
	//13.	  功能函数：减少自身受到的X%物理伤害和技能伤害
	private void SubDamage(HeroManager owner, int value1,int value2, IEnumerable<HeroManager> target)
	{
		foreach (var item in target)
		{
			SkillTool.SubPhyDamagePoint(item, value1);
			SkillTool.SubSkillDamagePoint(item, value1);
		}
	}

	//14.	  功能函数：减少攻击目标的X点物理攻击力
	private void SubAtk(HeroManager owner, int value1,int value2, IEnumerable<HeroManager> target)
	{
		foreach (var item in target)
		{
			// After each hit the attacker's current Target loses value1 attack points, so repeated
			// hits keep lowering it further.
			item.DataManager.CheckAfterHitEnemy += (my, y, u, z) => {
				SkillTool.ATK_ChangePoint(my.RoleData.Target, -value1);
			};
		}
	}
	//15.	  功能函数：免疫所有的负面状态效果
	private void MianYiDebuff(HeroManager owner, int value1,int value2, IEnumerable<HeroManager> target)
	{
		foreach (var target_ in target)
		{
			// Clears all four Can flags, the same ones MianYiBing, MianYiLei and MianYiHuo clear
			// one at a time.
			target_.RoleData.CanFired = false;
			target_.RoleData.CanFrozen = false;
			target_.RoleData.CanPoisoned = false;
			target_.RoleData.CanThundered = false;
		}
	}
	//16.	  功能函数：攻击目标时，自身当前血量越是接近下限，伤害越是提高。
	private void AtkLowHp(HeroManager owner, int value1,int value2, IEnumerable<HeroManager> target)
	{
		foreach (var target_ in target)
		{
			// Only Character 1 and 2 get a low-HP attack mode, each passed value1 and value2;
			// Character 0 heroes are left unchanged.
			switch (target_.RoleData.Character)
			{
			case 1:
				target_.DataManager.SetAttackMode_ArcherHit1(value1, value2);
				break;
			case 2:
				target_.DataManager.SetAttackMode_WizardHit2(value1, value2);
				break;
			}
		}
	}
	//17.	  功能函数：免死一次，血量过低时回血
	private void DeadRec(HeroManager owner, int value1, int value2, IEnumerable<HeroManager> target)
	{
		// Each target stops being able to die and gets DeadRec2 on its damage-taken event until
		// that handler fires.
		foreach (var target_ in target)
		{
			target_.RoleData.CanDie = false;
			if (!target_.RoleData.CanDie)
			{
				target_.DataManager.CheckDF += DeadRec2;
			}
		}
	}

	//死不开挂回血
	void DeadRec2 (HeroManager hero, DataManager data, RoleData roleData, List<HeroManager> targets) 
	{
		// Fires once HP is 10 or lower. It heals by the hero's own SkillDataSpecial[0] through
		// HpRecoverHpMAXPoint, allows death again and unsubscribes itself, so the rescue happens
		// at most once per subscription.
		if(hero.RoleData.Hp <= 10) {
			SkillTool.HpRecoverHpMAXPoint (hero, hero.RoleData.SkillDataSpecial [0]);
			hero.RoleData.CanDie = true;
			hero.DataManager.CheckDF -= DeadRec2;
		}
	}

	//18.	  功能函数：攻击目标时，根据对方的当前血量伤害提高X%
	private void AtkWithEnemyHp (HeroManager owner, int value1, int value2, IEnumerable<HeroManager> target) 
	{
		foreach (var target_ in target)
		{
			target_.DataManager.CheckBeforePassDamage += (myowner, y, z, u) => {
				// Adds value1 percent of the Target's current Hp: a target at 800 Hp with value1
				// 10 adds 80 to PassDamage, truncated to int.
				double tempDam = myowner.RoleData.PassDamage + myowner.RoleData.Target.RoleData.Hp * value1 * 0.01;
						myowner.RoleData.PassDamage = (int)tempDam;
			};
		}
	}

	//攻击时X%几率短时间大幅提高攻速
	private void AtkThree(HeroManager owner, int value1, int value2, IEnumerable<HeroManager> target)
	{
		foreach (var target_ in target)
		{
			target_.DataManager.CheckAttack += (me, y, z, u) => {
				// Integer Random.Range excludes the upper bound, giving 0 to 100, so temp < value1
				// hits value1 of 101 outcomes; value1 = 30 is about 29.7 percent. Because
				// _bGanNing is one field, an active boost blocks new ones for all targets of this
				// component. The boost goes to owner rather than to the attacking hero me.
				var tempATKS = UnityEngine.Random.Range (0, 101);
				if (tempATKS < value1 && !_bGanNing) {
					StartCoroutine (IsAtkThree (owner));
				}
			};
		}
	}
	/// <summary>
	/// Changes attack through SkillTool. With show set, a positive val shows the up label and zero
	/// or negative shows the down label.
	/// </summary>
	private void Atk_ChangePoint(HeroManager target,double val,bool show = false)
	{
		//	插入技能加攻击
		SkillTool.ATK_ChangePoint(target, val);
		if(!show)
			return;
		if (val > 0)
		{
			LabelManager.Atk_up(target);
		}
		else
			LabelManager.Atk_down(target);
	}
	IEnumerator IsAtkThree(HeroManager owner)
	{
		_bGanNing = true;
		// Takes the same 800 off after 1.2 seconds and clears the flag. If the coroutine is
		// stopped early, neither the removal nor the flag reset happens.
		SkillTool.ATKS_Change(owner, 800f);
		yield return new WaitForSeconds(1.2f);

		SkillTool.ATKS_Change(owner, -800f);
		_bGanNing = false;
	}
	
	//20.	  功能函数：根据目标的当前血量，伤害提高X%
	private void CriticalWithTargetHp(HeroManager owner, int value1,int value2, IEnumerable<HeroManager> target)
	{
		foreach (var target_ in target)
		{
			// Runs on the attacker's critical event and adds value1 percent of the target's
			// current Hp to PassDamage: the same formula as AtkWithEnemyHp, but only on crits.
			target_.DataManager.CheckCritical += (myowner, y, z, u) => {
				double tempDam = myowner.RoleData.PassDamage + myowner.RoleData.Target.RoleData.Hp * value1 * 0.01;
						myowner.RoleData.PassDamage = (int)tempDam;
			};
		}
	}
		

	//21.	  功能函数：受到攻击时，对攻击者返回当前攻击力的X%
	private void GiveBackAtk(HeroManager owner, int value1,int value2, IEnumerable<HeroManager> target)
	{
		foreach (var target_ in target)
		{
			// Subscribed to both the normal and the skill damage-taken events, so either kind of
			// hit triggers a reflection.
			target_.DataManager.CheckDF += SGiveBackAtk;
			//目标被造成伤害的时候触发这个方法。
			target_.DataManager.CheckSkillDF += SGiveBackAtk;
		}
	}

	public void SGiveBackAtk(HeroManager owner, DataManager dataManager, RoleData roleData, List<HeroManager> targetList)
	{
		// With no DamageSource nothing is reflected. The amount is SkillDataSpecial[0] percent of
		// the attacker's MakeDamage, taken from the roleData argument the event passes and
		// truncated to int: [0] = 20 with MakeDamage 300 gives 60.
		var hero = owner.RoleData.DamageSource;
		if (hero == null) return;
		double damage = roleData.SkillDataSpecial [0] * 0.01f * roleData.DamageSource.RoleData.MakeDamage;
		StartCoroutine (ISGiveBackAtk (owner, hero, (int)damage));
	}

	IEnumerator ISGiveBackAtk(HeroManager owner, HeroManager target, int value)
	{
		// The reflection lands 0.3 seconds after the hit, on the attacker, with owner recorded as
		// its source.
		yield return new WaitForSeconds(0.3f);
		SkillTool.ReflactionHp (target, value, owner);
	}
	//22.	  功能函数：每死亡一位队友，自己的加攻击值增加X%
	private void DieAtkUp(HeroManager owner, int value1,int value2, IEnumerable<HeroManager> target)
	{
		foreach (var target_ in target)
		{
			target_.DataManager.CheckPartnerDie += (myowner, y, z, u) => {
				// Only a living hero gains value1 attack, with the up label shown; each teammate
				// death adds another value1.
				if(!SkillTool.CheckHeroDie(myowner))
					Atk_ChangePoint(myowner, value1, true);
			};
		}
	}
	//23.	  功能函数：给其他武将增加技能免伤
	private void MianYiSkill(HeroManager owner, int value1,int value2, IEnumerable<HeroManager> target)
	{
		foreach (var item in target)
		{
			// Sets a fixed 0.99 and ignores value1, so repeated calls do not stack.
			item.RoleData._aSubSkillDamage = 0.99f;      //技能免伤
		}
	}
	//24.	  功能函数：受到攻击时，被攻击者对攻击者返回被攻击者IX%的当前血量伤害
	private void GiveBackWithHp(HeroManager owner, int value1,int value2, IEnumerable<HeroManager> target)
	{
		foreach (var target_ in target)
		{
			// Every hooked hero feeds the one shared _valueCaoRen total, so damage to different
			// heroes counts toward the same threshold.
			target_.DataManager.CheckDF += SCaoRen;
		}
	}

	//25.	  功能函数：受到伤害时，按伤害X%为友方前排回血
	private void HurtCureFront(HeroManager owner, int value1,int value2, IEnumerable<HeroManager> target)
	{
		foreach (var target_ in target)
		{
			// Whenever a hooked hero takes damage, SDaQiao heals the front-seat allies other than
			// that hero.
			target_.DataManager.CheckDF += SDaQiao;
		}
	}
	//26.	  功能函数：给其他武将X%加血，即找到当前血量的X%的值增加基础生命值
	private void CureUp(HeroManager owner, int value1,int value2, IEnumerable<HeroManager> target)
	{
		foreach (var item in target)
		{
			SkillTool.a_RecoverHp(item, value1);
		}
	}

	//27.	  功能函数：每Y秒给友军恢复X%的血量
	private void CureInSomeTime(HeroManager owner, int value1,int value2, IEnumerable<HeroManager> target) 
	{
		foreach (var target_ in target)
		{
			// Starts one endless coroutine per target on this component; value2 is the interval in
			// seconds.
			StartCoroutine(SCureSomeTime(target_, value1, value2));
		}
	}
	
	IEnumerator SCureSomeTime(HeroManager hero,int value,int durtime)
	{
		while (true) {
			// The wait is at least 0.5 seconds, so a value2 of 0 or less still ticks every half
			// second. The loop ends only when the hero reaches the Die state; during a win, a game
			// over or paused animation time, or with Hp at or below 0, it just skips the tick.
			yield return new WaitForSeconds ((float)Math.Max (0.5, durtime));
			if (hero.State == HeroManager.MyState.Die) {
				yield break;
			}
			if (hero.GameManager.GameWin || hero.GameManager.GameOver || !DataSource.AnimationTimeNor) {
				continue;
			}
			if (hero.RoleData.Hp <= 0) {
				continue;
			}
			// Heals only when the hero is more than 10 below HpMax, so a nearly full hero gets
			// neither the heal nor the buff effect.
			if (hero.RoleData.Hp < hero.RoleData.HpMax - 10) {
				SkillTool.HpRecoverHpMAXPoint (hero, value);
				BuffSystem.AddBuff_EffectHp (hero);
			}
		}
	}

	//28.	  功能函数：转化为中毒概率
	private void HurtToPosioned(HeroManager owner, int value1,int value2, IEnumerable<HeroManager> target)
	{
		foreach (var target_ in target)
		{
			target_.DataManager.CheckDF += (myowner, y, z, u) => {
				// Same 0 to 100 range as in AtkThree: value1 = 20 succeeds on 20 of 101 outcomes.
				var temp = UnityEngine.Random.Range (0, 101);
					// The debuff goes to the attacker of the hero being hit.
					if (temp < value1 && myowner.RoleData.DamageSource!=null) {
						BuffSystem.AddBuff_Poinson (myowner.RoleData.DamageSource, DataSource.PosionDuration);
					}

			};
		}
	}

	//29.	  功能函数：转化为冰冻概率
	private void HurtToFrozen(HeroManager owner, int value1,int value2, IEnumerable<HeroManager> target)
	{
		foreach (var target_ in target)
		{
			target_.DataManager.CheckDF += (myowner, y, z, u) => {
				var temp = UnityEngine.Random.Range (0, 101);
					if (temp < value1 && myowner.RoleData.DamageSource!=null) {
						BuffSystem.AddBuff_Ice (myowner.RoleData.DamageSource, DataSource.IceDuration);
					}
			};
		}
	}

	// 30.	  功能函数：每击杀一个目标，攻击力增加X点
	private void KillAtkUp(HeroManager owner, int value1,int value2, IEnumerable<HeroManager> target)
	{
		foreach (var target_ in target)
		{
			// Each kill adds value1 attack for good, stacking without limit.
			target_.DataManager.CheckKillTargetNormal += (myowner, y, z, u) => {
				SkillTool.ATK_ChangePoint(myowner, value1);
			};
		}
	}

	//31.	  功能函数：免疫冰冻效果      32 雷 33 火
	private void MianYiBing(HeroManager owner, int value1,int value2, IEnumerable<HeroManager> target)
	{
		foreach (var target_ in target)
		{
			target_.RoleData.CanFrozen = false;
		}
	}
	private void MianYiLei(HeroManager owner, int value1,int value2, IEnumerable<HeroManager> target)
	{
		foreach (var target_ in target) {
			target_.RoleData.CanThundered = false;
		}
	}
	private void MianYiHuo(HeroManager owner, int value1,int value2, IEnumerable<HeroManager> target)
	{
		foreach (var target_ in target)
		{
			target_.RoleData.CanFired = false;
		}
	}

	//34.	  功能函数：火系的攻击目标，伤害增加X%
	private void AtkFiredDamageUp(HeroManager owner, int value1, int value2, IEnumerable<HeroManager> target)
	{
		foreach (var target_ in target)
		{
			target_.DataManager.CheckBeforePassDamage += (myowner, y, z, u) => {
				// The bonus is value1 percent of the target's ATK, not of the damage: target ATK
				// 400 with value1 15 adds 60 while the target has the fire debuff.
				if (myowner.RoleData.Target.RoleData.HasDebuffFire) {
					double tempDam = myowner.RoleData.PassDamage + myowner.RoleData.Target.RoleData.ATK * value1 * 0.01;
					myowner.RoleData.PassDamage = (int)tempDam;
				}
			};
		}
	}
	//35.	  功能函数：中毒的攻击目标，伤害增加X%
	private void AtkPosionedDamageUp(HeroManager owner, int value1,int value2, IEnumerable<HeroManager> target)
	{
		foreach (var target_ in target)
		{
			target_.DataManager.CheckBeforePassDamage += (myowner, y, z, u) => {
				if (myowner.RoleData.Target.RoleData.HasDebuffPoinson) {
					double tempDam = myowner.RoleData.PassDamage + myowner.RoleData.Target.RoleData.ATK * value1 * 0.01;
					myowner.RoleData.PassDamage = (int)tempDam;
				}
			};
		}
	}

	//36.	  功能函数：免疫暴击
	private void MianYiCritical(HeroManager owner, int value1,int value2, IEnumerable<HeroManager> target)
	{
		foreach (var target_ in target)
		{
			// Assignment replaces any earlier CheckBeCritical handler; when the hero is hit by a
			// critical, HurtDamage becomes 1.
			target_.DataManager.CheckBeCritical = (me, y, z, u) => {
				me.RoleData.HurtDamage = 1;
			};
		}
	}
	//38.	  功能函数：雷系的攻击目标，伤害增加X%
	private void AtkThunderDamageUp(HeroManager owner, int value1,int value2, IEnumerable<HeroManager> target)
	{
		foreach (var target_ in target)
		{
			target_.DataManager.CheckBeforePassDamage += (myowner, y, z, u) => {
				if (myowner.RoleData.Target.RoleData.HasDebuffThnder) {
					double tempDam = myowner.RoleData.PassDamage + myowner.RoleData.Target.RoleData.ATK * value1 * 0.01;
					myowner.RoleData.PassDamage = (int)tempDam;
				}
			};
		}
	}

	//冰冻的攻击目标，伤害增加X%
	private void AtkForzenDamageUp(HeroManager owner, int value1, int value2, IEnumerable<HeroManager> target)
	{
		foreach (var target_ in target)
		{
			target_.DataManager.CheckBeforePassDamage += (myowner, y, z, u) => {
				if (myowner.RoleData.Target.RoleData.HasDebuffIce) {
					double tempDam = myowner.RoleData.PassDamage + myowner.RoleData.Target.RoleData.ATK * value1 * 0.01;
					myowner.RoleData.PassDamage = (int)tempDam;
				}
			};
		}
	}

	//39.	  功能函数：转化为雷击概率
	private void HurtToThunder (HeroManager owner, int value1,int value2, IEnumerable<HeroManager> target)
	{
		foreach (var target_ in target)
		{
			target_.DataManager.CheckDF += (myowner, y, z, u) => {
				var temp = UnityEngine.Random.Range (0, 101);
					if (temp < value1 && myowner.RoleData.DamageSource!=null) {
						BuffSystem.AddBuff_Thunder (myowner.RoleData.DamageSource, DataSource.PosionDuration);
					}
			};
		}
	}

	//4. 功能函数：给其他武将增加X点暴击伤害
	private void CriticalValueUp(HeroManager owner, int value1, int value2, IEnumerable<HeroManager> target)
	{
		foreach (var item in target)
		{
			SkillTool.CriticalAdd_Change(item, value1);
		}
	}

	//41.	  功能函数：给其他武将增加X点暴击和暴击伤害
	private void CriticalUpAndValueUp(HeroManager owner, int value1,int value2, IEnumerable<HeroManager> target)
	{
		// Reuses the sequence if it is already a List and otherwise materialises it, so both
		// effects see the same heroes even though most selectors are deferred.
		var targets = target as List<HeroManager> ?? target.ToList();
		Critical(owner, value1, value2, targets);
		CriticalValueUp(owner, value1, value2, targets);
	}
	//42. 功能函数：给目标X点物理防御力
	private void DefUp(HeroManager owner, int value1,int value2, IEnumerable<HeroManager> target)
	{
		foreach (var item in target)
		{
			// DF, SkillPower, Hit and AntiCritical here and below are raised directly on RoleData
			// rather than through SkillTool.
			item.RoleData.DF += value1;

		}
	}
	//43. 功能函数：技能的强力增加X点
	private void SkillPowerUp(HeroManager owner, int value1,int value2, IEnumerable<HeroManager> target)
	{
		foreach (var item in target)
		{
			item.RoleData.SkillPower += value1;
		
		}
	}

	//44. 功能函数：增加X命中值
	private void HitUp(HeroManager owner, int value1,int value2, IEnumerable<HeroManager> target)
	{
		foreach (var item in target) {
			item.RoleData.Hit += value1;
		}
	}

	//45. 功能函数：增加X抗暴值
	private void AntiCritUp(HeroManager owner, int value1, int value2, IEnumerable<HeroManager> target)
	{
		foreach (var item in target) {
			item.RoleData.AntiCritical += value1;
		}
	}

	//46. 功能函数：物理攻击造成X%吸血
	private void XiXuePoint(HeroManager owner, int value1, int value2, IEnumerable<HeroManager> target)
	{
		foreach (var item in target)
		{
			// Assigns XiXueRate instead of adding, so the latest application wins, while AtkXiXue
			// is subscribed again on each call.
			item.RoleData.XiXueRate = value1;
			item.DataManager.CheckAfterHitEnemy += SkillItem.AtkXiXue;
			}
		}

	private void GetMyFuJiangSkill(int num)
	{
		// Ids run from 1 to 46 and follow this switch, not the numbers written above each effect:
		// 4 is CriticalValueUp, 37 is Critical, 5 is XiXuePoint and 46 is XiXue.
		switch (num)
		{
		case 1:
			MyFuJiangSkill = AtkUp;
			break;
		case 2:
			MyFuJiangSkill = HpUp;
			break;
		case 3:
			MyFuJiangSkill = AtkSup;
			break;
		case 4:
			MyFuJiangSkill = CriticalValueUp;
			break;
		case 5:
			MyFuJiangSkill = XiXuePoint;
			break;
		case 6:
			MyFuJiangSkill = AtkAddPosion;
			break;
		case 7:
			MyFuJiangSkill = AtkAddThunder;
			break;
		case 8:
			MyFuJiangSkill = AtkAddFire;
			break;
		case 9:
			MyFuJiangSkill = AtkAddIce;
			break;
		case 10:
			MyFuJiangSkill = AttackMany;
			break;
		case 11:
			MyFuJiangSkill = DodgeUp;
			break;
		case 12:
			MyFuJiangSkill = AtkWithHpDamage;
			break;
		case 13:
			MyFuJiangSkill = SubDamage;
			break;
		case 14:
			MyFuJiangSkill = SubAtk;
			break;
		case 15:
			MyFuJiangSkill = MianYiDebuff;
			break;
		case 16:
			MyFuJiangSkill = AtkLowHp;
			break;
		case 17:
			MyFuJiangSkill = DeadRec;
			break;
		case 18:
			MyFuJiangSkill = AtkWithEnemyHp;
			break;
		case 19:
			MyFuJiangSkill = AtkThree;
			break;
		case 20:
			MyFuJiangSkill = CriticalWithTargetHp;
			break;
		case 21:
			MyFuJiangSkill = GiveBackAtk;
			break;
		case 22:
			MyFuJiangSkill = DieAtkUp;
			break;
		case 23:
			MyFuJiangSkill = MianYiSkill;
			break;
		case 24:
			MyFuJiangSkill = GiveBackWithHp;
			break;
		case 25:
			MyFuJiangSkill = HurtCureFront;
			break;
		case 26:
			MyFuJiangSkill = CureUp;
			break;
		case 27:
			MyFuJiangSkill = CureInSomeTime;
			break;
		case 28:
			MyFuJiangSkill = HurtToPosioned;
			break;
		case 29:
			MyFuJiangSkill = HurtToFrozen;
			break;
		case 30:
			MyFuJiangSkill = KillAtkUp;
			break;
		case 31:
			MyFuJiangSkill = MianYiBing;
			break;
		case 32:
			MyFuJiangSkill = MianYiLei;
			break;
		case 33:
			MyFuJiangSkill = MianYiHuo;
			break;
		case 34:
			MyFuJiangSkill = AtkFiredDamageUp;
			break;
		case 35:
			MyFuJiangSkill = AtkPosionedDamageUp;
			break;
		case 36:
			MyFuJiangSkill = MianYiCritical;
			break;
		case 37:
			MyFuJiangSkill = Critical;
			break;
		case 38:
			MyFuJiangSkill = AtkThunderDamageUp;
			break;
		case 39:
			MyFuJiangSkill = HurtToThunder;
			break;
		case 40:
			MyFuJiangSkill = AttackManyAndThunder;
			break;
		case 41:
			MyFuJiangSkill = CriticalUpAndValueUp;
			break;
		case 42:
			MyFuJiangSkill = DefUp;
			break;
		case 43:
			MyFuJiangSkill = SkillPowerUp;
			break;
		case 44:
			MyFuJiangSkill = HitUp;
			break;
		case 45:
			MyFuJiangSkill = AntiCritUp;
			break;
		case 46:
			MyFuJiangSkill = XiXue;
			break;
		default: break;
		}
	}
}
