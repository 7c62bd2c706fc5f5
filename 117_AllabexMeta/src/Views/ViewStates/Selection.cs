namespace Allabex.Meta.Views.ViewStates
{
    /// <summary>
    /// How rows of a dictionary are chosen: one row, or checked rows (with their child rows, or at least one).
    /// </summary>
    public enum Selection
    {
        Single,
        Multi,
        /// <summary>Checked rows with the rows under them.</summary>
        MultiRecurse,
        /// <summary>Checked rows; at least one must be checked.</summary>
        MultiLimited,
        /// <summary>One row, chosen as the control's value; the user confirms it even when the list has one row.</summary>
        SelectValue,
        /// <summary>As SelectValue, with the checks of the document's rows taken over.</summary>
        SelectValueAndDocCheckSelection
    }
}
