using UnityEngine;

/// <summary>
/// 英雄结算管理
/// </summary>
public class HeroResult : MonoBehaviour
{
}
