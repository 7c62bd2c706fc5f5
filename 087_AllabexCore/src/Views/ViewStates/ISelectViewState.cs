namespace Allabex.Core.Views.ViewStates
{
    /// <summary>
    /// The state of a view the user selects rows in: which fields of the selected rows are
    /// given back.
    /// </summary>
    public interface ISelectViewState : IViewState
    {
        SelectFindContext FindContext { get; set; }
    }
}
