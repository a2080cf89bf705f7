/// <summary>
/// Container skins: the ten shop skins are 0..9 (Count ends them); the kinds from EMPTY on are
/// prefab-only and never shown in the shop.
/// </summary>
public enum IAPCONTAINER
{
    Cargo = 0,
    Wood,
    Steel,
    Gold,
    Mario,
    Candy,
    Ice,
    Stone,
    Neon,
    Rainbow,
    Count = 10,
    EMPTY = 10,
    Basic,
    Item,
    Item_Mario,
    GasTank,
    Rubber
}
