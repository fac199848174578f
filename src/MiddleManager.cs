/*
 * Holds a moved flag and the Player and Enemy transforms. PlayerMove shifts Player 5 units toward
 * +X and EnemyMove shifts Enemy 5 units toward -X, and both set HasMove.
 */
using UnityEngine;

public class MiddleManager : MonoBehaviour
{
    public bool HasMove;
    public Transform Player;
    public Transform Enemy;
    public GameManager GameManager;
    void Awake()
    {
        // The parent must carry GameManager, or this field stays null.
        GameManager = transform.parent.GetComponent<GameManager>();
    }

    public void PlayerMove()
    {
        HasMove = true;
        Player.localPosition = new Vector3(Player.localPosition.x + 5, Player.localPosition.y, Player.localPosition.z);
    }

    public void EnemyMove()
    {
        HasMove = true;
        Enemy.localPosition = new Vector3(Enemy.localPosition.x - 5, Enemy.localPosition.y, Enemy.localPosition.z);
    }

}
