/// <summary>
/// Items a player can hold. NONE is 0 (the unset default); every item lies between NONE and MAX,
/// and the names are the item sprite names.
/// </summary>
public enum ItemType
{
    NONE = 0,
    BLIND,
    ENLARGE,
    INVERSE,
    LIFESAVER,
    REMOVE,
    RULER,
    SWITCH,
    BALL,
    FREEZE,
    MAX
}
