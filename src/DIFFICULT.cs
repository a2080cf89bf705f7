/// <summary>
/// Difficulty of a game. EASY..HARD are 0..2 (MAX and Count end them); TUTORIAL is 4, the index of
/// its entry in the per-difficulty tables.
/// </summary>
public enum DIFFICULT
{
    NONE = -1,
    EASY = 0,
    NORMAL = 1,
    HARD = 2,
    HARDCORE = 3,
    MAX = 3,
    Count = 3,
    TUTORIAL = 4
}
