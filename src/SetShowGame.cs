/*
 * Carries the data for one battle as parallel arrays of six, one slot per seat, with each MyHero
 * array describing the player's side and the matching MyEnemy array the opposing side. A unit's
 * values are found by using the same index across all arrays of its side, so these arrays have to
 * be filled together and kept in step. MyHeroNum and MyEnemyHeroNum hold the counts per side,
 * while the static Stage and Chapter are shared by every instance.
 */
using UnityEngine;

public class SetShowGame : MonoBehaviour
{
	/// <summary>
	/// The arrays keep six slots whatever these counts are.
	/// </summary>
	public int MyHeroNum;
	public int MyEnemyHeroNum;
	public bool BBoss;
	/// <summary>
	/// Public fields of a MonoBehaviour are serialized, so on a placed component the inspector
	/// values replace these six-element initializers.
	/// </summary>
	public int[] MyHeroSeats = new int[6];
	public int[] MyEnemySeats = new int[6];
	public string[] MyHeroId = new string[6];
	public string[] MyEnemyId = new string[6];
	public string[] MyHeroSkillEffect = new string[6];
	public string[] MyEnemySkillEffect = new string[6];
	public string[] MyEnemyName = new string[6];
	public int[] MyHeroQulity = new int[6];
	public int[] MyEnemyQulity = new int[6];
	public int[] MyHeroCharacter = new int[6];
	public int[] MyEnemyCharacter = new int[6];
	public float[] MyHeroAtk = new float[6];
	public float[] MyEnemyAtk = new float[6];
	public float[] MyHeroAttackTime = new float[6];
	/// <summary>
	/// Pairs with MyHeroAttackTime at the same index.
	/// </summary>
	public float[] MyEnemyAttackTmie = new float[6];
	public float[] MyHeroMethod = new float[6];
	public float[] MyEnemyMethod = new float[6];
	public float[] MyHeroLife = new float[6];
	public float[] MyEnemyLife = new float[6];
	public float[] MyHeroDefense = new float[6];
	public float[] MyEnemyDefense = new float[6];
	public float[] MyHeroSunderArmor = new float[6];
	public float[] MyEnemySunderArmor = new float[6];
	public float[] MyHeroCrit = new float[6];
	public float[] MyEnemyCrit = new float[6];
	public float[] MyHeroAntiknock = new float[6];
	/// <summary>
	/// Enemy counterpart of MyHeroAntiknock, indexed the same way.
	/// </summary>
	public float[] MyEenmyAntiknock = new float[6];
	public float[] MyHeroHit = new float[6];
	public float[] MyEnemyHit = new float[6];
	public float[] MyHeroDodge = new float[6];
	public float[] MyEnemyDodge = new float[6];
	public float[] MyHeroAbsorption = new float[6];
	public float[] MyEnemyAbsorption = new float[6];
	public float[] MyHeroPercentageAbsorption = new float[6];
	public float[] MyEnemyPercentageAbsorption = new float[6];
	public float[] MyHeroCritHit = new float[6];
	public float[] MyEnemyCritHit = new float[6];
	public float[] MyHeroCritRateCorrection = new float[6];
	public float[] MyEnemyCritRateCorrection = new float[6];
	public float[] MyHeroDodgeRateCorrection = new float[6];
	public float[] MyEnemyDodgeRateCorrection = new float[6];
	public float[] MyHeroAvoidInjuryRateCorrection = new float[6];
	public float[] MyEnemyAvoidInjuryRateCorrection = new float[6];
	public float[] MyHeroRecoveryPpercentage = new float[6];
	public float[] MyEnemyRecoveryPpercentage = new float[6];
	/// <summary>
	/// Only the enemy side carries a per-slot scale.
	/// </summary>
	public Vector3[] MyEnemyScale = new Vector3[6];
	public int[] MyHeroSkillCd = new int[6];
	public int[] MyEnemySkillCd = new int[6];
	public int[] MyHeroSkillTarget = new int[6];
	public int[] MyEnemySkillTarget = new int[6];
	public int[] MyHeroIsBeiDong = new int[6];
	public float[] MyHeroSkillFactor = new float[6];
	public int[] MyEnemyIsBeiDong = new int[6];
	public float[] MyEnemySkillFactor = new float[6];
	public int[] MyHeroSkillType = new int[6];
	public int[] MyEnemySkillType = new int[6];
	public int[] MyHeroSkillData1 = new int[6];
	public int[] MyHeroSkillData2 = new int[6];
	public int[] MyHeroSkillData3 = new int[6];
	public int[] MyEnemySkillData1 = new int[6];
	public int[] MyEnemySkillData2 = new int[6];
	public int[] MyEnemySkillData3 = new int[6];
	public int[] MyHeroSkillCdGo = new int[6];
	public int[] MyEnemySkillCdGo = new int[6];
	public int[] MyHerosFujiang = new int[6];
	public int[] MyHerosFujiangData1 = new int[6];
	public int[] MyHerosFujiangData2 = new int[6];
	public int[] MyEnemyFujiang = new int[6];
	public int[] MyEnemyFujiangData1 = new int[6];
	public int[] MyEnemyFujiangData2 = new int[6];
	public int[] MyHeroTongShuai = new int[6];
	public int[] MyHeroTongShuai1 = new int[6];
	public int[] MyHeroTongShuai2 = new int[6];
	public int[] MyEnemyTongShuai = new int[6];
	public int[] MyEnemyTongShuai1 = new int[6];
	public int[] MyEnemyTongShuai2 = new int[6];
	/// <summary>
	/// Same six-slot indexing as the other arrays of each side.
	/// </summary>
	public BattleConfig[] MyHeroBattleConfigs = new BattleConfig[6];
	public BattleConfig[] MyEnemyBattleConfigs = new BattleConfig[6];

	/// <summary>
	/// Static fields are not serialized by Unity and keep their value across scene loads; they
	/// start at 1 and 21.
	/// </summary>
	public static int Stage = 1;
	public static int Chapter = 21;
}
