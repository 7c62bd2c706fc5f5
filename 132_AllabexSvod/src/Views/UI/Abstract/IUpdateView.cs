namespace Allabex.Svod.Views.UI.Abstract
{
    /// <summary>
    /// A view told when an update of its data has completed.
    /// </summary>
    public interface IUpdateView
    {
        void CompleteUpdate();
    }
}
