/// <summary>
/// Holds the colours a customize box cycles through.
/// </summary>
public static class ChangeType
{
    /// <summary>
    /// The five colours 0..4, in ColorType's order.
    /// </summary>
    public enum CONTAINERCOLOR
    {
        Red,
        Blue,
        Green,
        Yellow,
        Purple
    }
}
