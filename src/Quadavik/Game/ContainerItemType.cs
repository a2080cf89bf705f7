namespace Quadavik.Game
{
    /// <summary>
    /// Item a container carries; None is the default.
    /// </summary>
    public enum ContainerItemType
    {
        None = 0,
        Good = 1,
        Bad = 2
    }
}
