using System.Collections.Generic;
using Allabex.Core.Collections;
using Allabex.Core.Views.ViewStates;

namespace Allabex.Svod.Views.ViewStates
{
    /// <summary>
    /// The state the saved form batch export view opens with.
    /// </summary>
    public class SavedFormBatchExportViewState : IViewState
    {
        public SerializableDictionary<int, List<int?>> BudgetHierarchyLinks { get; set; }

        public List<int> FormLinks { get; set; }
    }
}
