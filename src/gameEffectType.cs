/// <summary>
/// In-game effect slots used by ResumeEverything.
/// </summary>
public enum gameEffectType
{
    Explosion_001 = 0
}
