// Stands in for Infragistics.Win.ValueListItemsCollection (Infragistics WinForms, commercial, not available
// here): the items of a drop-down list; a combo editor shows them in its real ComboBox.
using System;
using System.Collections;
using System.Collections.Generic;

namespace Infragistics.Win
{
    public class ValueListItemsCollection : IEnumerable
    {
        private readonly List<ValueListItem> m_items = new List<ValueListItem>();

        /// <summary>Called after every change, so the control showing the items can follow.</summary>
        internal event EventHandler Changed;

        public int Count { get { return m_items.Count; } }

        public ValueListItem this[int index] { get { return m_items[index]; } }

        public ValueListItem Add(ValueListItem item)
        {
            m_items.Add(item);
            OnChanged();
            return item;
        }

        public ValueListItem Add(object dataValue)
        {
            return Add(new ValueListItem(dataValue));
        }

        public ValueListItem Add(object dataValue, string displayText)
        {
            return Add(new ValueListItem(dataValue, displayText));
        }

        public void AddRange(ValueListItem[] items)
        {
            m_items.AddRange(items);
            OnChanged();
        }

        public void Remove(ValueListItem item)
        {
            m_items.Remove(item);
            OnChanged();
        }

        public void Clear()
        {
            m_items.Clear();
            OnChanged();
        }

        public int IndexOf(ValueListItem item)
        {
            return m_items.IndexOf(item);
        }

        public IEnumerator GetEnumerator()
        {
            return m_items.GetEnumerator();
        }

        private void OnChanged()
        {
            var handler = Changed;
            if (handler != null)
                handler(this, EventArgs.Empty);
        }
    }
}
