using System.Collections.Generic;
using Allabex.Core.Views.ViewStates;

namespace Allabex.Svod.Views.ViewStates
{
    /// <summary>
    /// The state the base dictionary view opens with.
    /// </summary>
    public class BaseDictionaryViewState : IViewState
    {
        public int ActiveLink { get; set; }

        public SelectFindContext FindContext { get; set; }

        public List<KeyValuePair<string, object>> GridColumnFilters { get; set; }

        public object GridColumnFiltersLogicalOperator { get; set; }
    }
}
