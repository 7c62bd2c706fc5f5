namespace Allabex.Meta.WinViews.KSControls
{
    /// <summary>
    /// How a control of a document form is docked in its container (the WinForms DockStyle values).
    /// </summary>
    public enum KSDockStyle
    {
        None = 0,
        Top = 1,
        Bottom = 2,
        Left = 3,
        Right = 4,
        Fill = 5
    }
}
