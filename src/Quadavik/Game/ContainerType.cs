namespace Quadavik.Game
{
    /// <summary>
    /// Kind of container; the value indexes the per-type count and coin tables.
    /// </summary>
    public enum ContainerType
    {
        Normal = 0,
        GasTank = 1,
        Rubber = 2
    }
}
