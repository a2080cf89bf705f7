namespace Quadavik.Game.GameMode
{
    /// <summary>
    /// Phase of a game; the default STANDBY is neither CLEAR nor GAMEOVER.
    /// </summary>
    public enum GameState
    {
        STANDBY,
        GAMEPLAY,
        PAUSE,
        GAMEOVER,
        CLEAR
    }
}
