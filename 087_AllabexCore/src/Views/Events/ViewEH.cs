namespace Allabex.Core.Views.Events
{
    /// <summary>
    /// A command of a view to its presenter.
    /// </summary>
    public delegate void ViewEH(object sender, ViewEventArgs2 e);
}
