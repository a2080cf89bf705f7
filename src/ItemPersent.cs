/// <summary>
/// Pairs an item type with an integer percentage value.
/// </summary>
public struct ItemPersent
{
    public ItemType type;
    public int persent;

    public ItemPersent(ItemType type, int persent)
    {
        this.type = type;
        this.persent = persent;
    }
}
