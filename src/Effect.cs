/// <summary>
/// In-game effect slots as int constants, passed uncast to ObjectFactory.PlayGameEffect.
/// </summary>
public static class Effect
{
    public const int EXPLOSION = 0;
}
