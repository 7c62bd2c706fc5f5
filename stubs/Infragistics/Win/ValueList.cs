// Stands in for Infragistics.Win.ValueList (Infragistics WinForms, commercial, not available here): a list of
// values with display texts, used by combo editors and grid columns.
namespace Infragistics.Win
{
    public class ValueList
    {
        private readonly ValueListItemsCollection m_items = new ValueListItemsCollection();

        public ValueList()
        {
        }

        public ValueList(int key)
        {
        }

        public string Key { get; set; }

        public ValueListItemsCollection ValueListItems { get { return m_items; } }

        public string DisplayText(object dataValue)
        {
            foreach (ValueListItem item in m_items)
                if (Equals(item.DataValue, dataValue))
                    return item.DisplayText;
            return null;
        }
    }
}
