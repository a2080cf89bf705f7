namespace Quadavik.Controller
{
    /// <summary>
    /// Controller buttons; Any is any input at all.
    /// </summary>
    public enum CButton
    {
        Any
    }
}
