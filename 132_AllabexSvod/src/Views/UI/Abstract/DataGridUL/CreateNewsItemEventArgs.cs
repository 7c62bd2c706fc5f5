namespace Allabex.Svod.Views.UI.Abstract.DataGridUL
{
    /// <summary>
    /// Data of the view's create news item request.
    /// </summary>
    public class CreateNewsItemEventArgs : EventArgs
    {
    }
}
