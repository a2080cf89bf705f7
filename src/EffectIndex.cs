/// <summary>
/// Slots of the in-game effect prefabs played through ObjectFactory.PlayGameEffect.
/// </summary>
public enum EffectIndex
{
    EXPLOSION = 0,
    CLEAR = 1,
    PUSH_LV1 = 2,
    PUSH_LV2 = 3,
    PUSH_LV3 = 4,
    SPARK = 5,
    BURST1 = 6,
    BURST2 = 7,
    BURST3 = 8,
    ITEM_GET = 9,
    COLLIDE_ITEM_CON = 10,
    UNLOCK_MODE = 11,
    UNLOCK_CUSTOM = 12,
    SPLASH_DROP = 13,
    REMOVE_CONTAINER = 14
}
