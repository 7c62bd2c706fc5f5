// Stands in for Infragistics.Win.UltraWinEditors.UltraComboEditor (Infragistics WinForms, commercial, not
// available here): a real WinForms ComboBox whose items are ValueListItems (value + display text); Value is the
// data value of the selected item, or the data-bound SelectedValue when the editor is bound to a data source.
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinEditors
{
    public class UltraComboEditor : ComboBox, ISupportInitialize
    {
        private readonly ValueListItemsCollection m_items = new ValueListItemsCollection();
        private Appearance m_appearance;
        private DropDownStyle m_dropDownStyle;

        public UltraComboEditor()
        {
            m_items.Changed += (s, e) => SyncItems();
        }

        public Appearance Appearance
        {
            get { return m_appearance ?? (m_appearance = new Appearance()); }
            set { m_appearance = value; if (value != null) value.ApplyTo(this); }
        }

        /// <summary>The items of the list.</summary>
        public new ValueListItemsCollection Items { get { return m_items; } }

        /// <summary>The selected item; null when none is selected or the editor is data-bound.</summary>
        public new ValueListItem SelectedItem
        {
            get { return base.SelectedItem as ValueListItem; }
            set { base.SelectedItem = value; }
        }

        /// <summary>The data value of the selected item; setting it selects the item of that value.</summary>
        public object Value
        {
            get
            {
                if (DataSource != null)
                    return SelectedValue;
                var item = SelectedItem;
                if (item != null)
                    return item.DataValue;
                return DropDownStyle == DropDownStyle.DropDownList || string.IsNullOrEmpty(Text) ? null : Text;
            }
            set
            {
                if (DataSource != null)
                {
                    SelectedValue = value;
                    return;
                }
                foreach (ValueListItem item in m_items)
                {
                    if (Equals(item.DataValue, value))
                    {
                        base.SelectedItem = item;
                        return;
                    }
                }
                SelectedIndex = -1;
                if (DropDownStyle != DropDownStyle.DropDownList)
                    Text = value == null ? string.Empty : value.ToString();
            }
        }

        public new DropDownStyle DropDownStyle
        {
            get { return m_dropDownStyle; }
            set
            {
                m_dropDownStyle = value;
                base.DropDownStyle = value == DropDownStyle.DropDownList ? ComboBoxStyle.DropDownList : ComboBoxStyle.DropDown;
            }
        }

        public ValueList ValueList { get; set; }

        public EmbeddableElementDisplayStyle DisplayStyle { get; set; }

        public UIElementButtonStyle ButtonStyle { get; set; }

        public new AutoCompleteMode AutoCompleteMode { get; set; }

        public ValueListSortStyle SortStyle { get; set; }

        public bool Nullable { get; set; }

        public string NullText { get; set; }

        public DefaultableBoolean UseAppStyling { get; set; }

        public bool UseOsThemes { get; set; }

        /// <summary>Raised when the selected item changes.</summary>
        public event EventHandler SelectionChanged;

        /// <summary>Raised when the value changes (selection or typed text).</summary>
        public event EventHandler ValueChanged;

        protected override void OnSelectedIndexChanged(EventArgs e)
        {
            base.OnSelectedIndexChanged(e);
            var selection = SelectionChanged;
            if (selection != null)
                selection(this, e);
            var value = ValueChanged;
            if (value != null)
                value(this, e);
        }

        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            if (SelectedIndex < 0 && base.DropDownStyle != ComboBoxStyle.DropDownList)
            {
                var value = ValueChanged;
                if (value != null)
                    value(this, e);
            }
        }

        private void SyncItems()
        {
            var selected = base.SelectedItem;
            BeginUpdate();
            base.Items.Clear();
            foreach (ValueListItem item in m_items)
                base.Items.Add(item);
            if (selected != null && base.Items.Contains(selected))
                base.SelectedItem = selected;
            EndUpdate();
        }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }
    }

    public enum ValueListSortStyle { None, Ascending, Descending, AscendingByValue, DescendingByValue }
}
