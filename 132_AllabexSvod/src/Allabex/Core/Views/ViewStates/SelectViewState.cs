namespace Allabex.Core.Views.ViewStates
{
    /// <summary>
    /// The state a view opens in to pick values: what and how it picks (<see cref="FindContext"/>).
    /// </summary>
    public class SelectViewState : IViewState
    {
        public SelectViewState(SelectFindContext findContext)
        {
            FindContext = findContext;
        }

        public SelectFindContext FindContext { get; set; }
    }
}
