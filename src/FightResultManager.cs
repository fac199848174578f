using UnityEngine;

/// <summary>
/// 战斗结算: the fight scene's result panel holder (GameManager keeps it; the result screens are
/// newBattleWin and FightWinManager).
/// </summary>
public class FightResultManager : MonoBehaviour
{
}
