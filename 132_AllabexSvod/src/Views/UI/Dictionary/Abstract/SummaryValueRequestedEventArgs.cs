namespace Allabex.Svod.Views.UI.Dictionary.Abstract
{
    /// <summary>
    /// Data of the view's summary value requested request.
    /// </summary>
    public class SummaryValueRequestedEventArgs : EventArgs
    {
        public string TableName { get; set; }

        public object SourceColumn { get; set; }

        public object SummaryType { get; set; }

        public object CheckedColumn { get; set; }

        public object SummaryValue { get; set; }
    }
}
