using Allabex.Core.Views.ViewStates;

namespace Allabex.Svod.Views.ViewStates
{
    /// <summary>
    /// The state the form list view opens with.
    /// </summary>
    public class FormListViewState : IViewState
    {
        public object SelectedItems { get; set; }
    }
}
