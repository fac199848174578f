/*
 * Holds a global game-state integer and named UI game-state constants 0 to 5.
 */
using UnityEngine;

public class UiGameInfo
{
    public static int GAME_STATE;
}

public class UiGameState
{

    public const int RUN = 0;
    public const int WINDOW = 1;
    public const int ACC_REG = 2;
    public const int CHALLENGE = 3;
    public const int RANKING = 4;
    public const int CONNECT = 5;

}
