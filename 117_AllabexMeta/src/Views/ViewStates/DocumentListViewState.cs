using Allabex.Core.Views.ViewStates;

namespace Allabex.Meta.Views.ViewStates
{
    /// <summary>
    /// How a list of documents is drawn: its title (the schema's when empty), the row to select (a filter
    /// expression on the list's rows) and whether it may be, and starts as, a tree.
    /// </summary>
    public class DocumentListViewState : IViewState
    {
        public string Title { get; set; }

        /// <summary>Filter expression of the row to select once the list is drawn; cleared once used.</summary>
        public string SelectionCondition { get; set; }

        public bool TreeModeEnabled { get; set; }

        /// <summary>The list opens as a tree.</summary>
        public bool TreeModeDefault { get; set; }

        public bool NoCheckboxes { get; set; }
    }
}
