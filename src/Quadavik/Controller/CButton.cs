namespace Quadavik.Controller
{
    /// <summary>
    /// Controller buttons; Any is any input at all.
    /// </summary>
    public enum CButton
    {
        A,
        B,
        X,
        Y,
        Start,
        Back,
        Any
    }
}
