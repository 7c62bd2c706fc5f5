namespace Allabex.Svod.Utils.Interfaces.Dictionary
{
    /// <summary>
    /// A dictionary presenter that shows its list as a tree (BaseTreePresenterTemplate).
    /// </summary>
    public interface IBaseTreePresenter
    {
    }
}
