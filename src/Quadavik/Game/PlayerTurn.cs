namespace Quadavik.Game
{
    /// <summary>
    /// Whose turn it is; the next turn wraps back to P1 at Type_Max.
    /// </summary>
    public enum PlayerTurn
    {
        P1 = 0,
        P2 = 1,
        Type_Max = 2
    }
}
