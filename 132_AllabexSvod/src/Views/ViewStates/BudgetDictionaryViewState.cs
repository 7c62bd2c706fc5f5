using System.Data;
using Allabex.Core.Views.ViewStates;

namespace Allabex.Svod.Views.ViewStates
{
    /// <summary>
    /// The state the budget dictionary view opens with.
    /// </summary>
    public class BudgetDictionaryViewState : IViewState
    {
        public DataTable SelectedItems { get; set; }
    }
}
