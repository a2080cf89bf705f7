/// <summary>
/// Container mode of a game. BASIC..MIXED are 0..2 (ADVANCE is MIXED; MAX and Count end them).
/// </summary>
public enum CONTAINERMODE
{
    NONE = -1,
    BASIC = 0,
    EXPLOSIVE = 1,
    MIXED = 2,
    ADVANCE = 2,
    OTHER = 3,
    MAX = 3,
    Count = 3,
    TUTORIAL = 4
}
