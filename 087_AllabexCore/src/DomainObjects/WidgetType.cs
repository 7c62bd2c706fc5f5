namespace Allabex.Core.DomainObjects
{
    /// <summary>
    /// Kinds of desktop widgets the pages treat apart.
    /// </summary>
    public enum WidgetType
    {
        /// <summary>
        /// A selection of accounts over a period.
        /// </summary>
        AccountsSelectionWithDates
    }
}
