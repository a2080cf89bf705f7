namespace Quadavik.Game.GameMode
{
    /// <summary>
    /// How a game ended.
    /// </summary>
    public enum GameResult
    {
        NONE,
        CLEAR,
        GAMEOVER
    }
}
