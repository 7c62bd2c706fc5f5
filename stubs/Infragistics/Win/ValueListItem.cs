// Stands in for Infragistics.Win.ValueListItem (Infragistics WinForms, commercial, not available here): an item
// of a drop-down list, a value with the text shown for it.
namespace Infragistics.Win
{
    public class ValueListItem
    {
        public ValueListItem()
        {
        }

        public ValueListItem(object dataValue)
            : this(dataValue, dataValue == null ? string.Empty : dataValue.ToString())
        {
        }

        public ValueListItem(object dataValue, string displayText)
        {
            DataValue = dataValue;
            DisplayText = displayText;
        }

        public object DataValue { get; set; }

        public string DisplayText { get; set; }

        public object Tag { get; set; }

        public Appearance Appearance { get; set; }

        public override string ToString()
        {
            return DisplayText ?? (DataValue == null ? string.Empty : DataValue.ToString());
        }
    }
}
