namespace Allabex.Core.Views.UI
{
    /// <summary>
    /// Tells whether a menu item is offered (enabled) in a menu being built.
    /// </summary>
    public delegate bool FilterMenu<T>(T item);
}
