// UiGameInfo.GAME_STATE
public enum GameState
{
    /// <summary>
    /// Playing is 0, the default of an unset GameState.
    /// </summary>
    Playing,
    Connecting,
}
