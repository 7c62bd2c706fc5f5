// Stands in for Infragistics.Win.UltraWinTabControl.UltraTabControl (Infragistics WinForms, commercial, not
// available here): a real WinForms TabControl. Each UltraTab shows its UltraTabPageControl (a TabPage); the
// shared-controls page is not shown as a tab; a hidden tab's page is taken out of the TabControl.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Infragistics.Win.UltraWinTabs;

namespace Infragistics.Win.UltraWinTabControl
{
    public class UltraTabControl : TabControl, ISupportInitialize
    {
        private readonly UltraTabsCollection m_tabs;
        private UltraTab m_previous;

        public UltraTabControl()
        {
            m_tabs = new UltraTabsCollection(this);
        }

        public UltraTabsCollection Tabs { get { return m_tabs; } }

        public UltraTabSharedControlsPage SharedControlsPage { get; set; }

        public new UltraTab SelectedTab
        {
            get { return m_tabs.FindByPage(base.SelectedTab); }
            set { if (value != null && value.TabPage != null && TabPages.Contains(value.TabPage)) base.SelectedTab = value.TabPage; }
        }

        public UltraTab ActiveTab
        {
            get { return SelectedTab; }
            set { SelectedTab = value; }
        }

        /// <summary>
        /// Style and ViewStyle are only stored here: the tabs keep the plain WinForms look whatever
        /// they hold. Infragistics draws the control according to them.
        /// </summary>
        public UltraTabControlStyle Style { get; set; }

        public ViewStyle ViewStyle { get; set; }

        public TabOrientation TabOrientation
        {
            // Reads back TopLeft unless Alignment is Left, so a BottomLeft set through the setter
            // reads back as TopLeft; every value but LeftTop and BottomLeft puts the tabs on top.
            // Infragistics gives back the value that was set.
            get { return Alignment == TabAlignment.Left ? TabOrientation.LeftTop : TabOrientation.TopLeft; }
            set { Alignment = value == TabOrientation.LeftTop ? TabAlignment.Left : value == TabOrientation.BottomLeft ? TabAlignment.Bottom : TabAlignment.Top; }
        }

        public TabCloseButtonLocation CloseButtonLocation { get; set; }

        public Appearance Appearance { get; set; }

        public Appearance ClientAreaAppearance { get; set; }

        public Appearance ActiveTabAppearance { get; set; }

        public Appearance SelectedTabAppearance { get; set; }

        public DefaultableBoolean UseAppStyling { get; set; }

        public bool UseOsThemes { get; set; }

        /// <summary>Adds elements of its own to the tab header area; they are drawn over it.</summary>
        public IUIElementCreationFilter CreationFilter { get; set; }

        public event SelectedTabChangedEventHandler SelectedTabChanged;

        public event SelectedTabChangingEventHandler SelectedTabChanging;

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            var filter = CreationFilter;
            if (filter == null || TabCount == 0)
                return;
            var header = Rectangle.Empty;
            for (int i = 0; i < TabCount; i++)
                header = header.IsEmpty ? GetTabRect(i) : Rectangle.Union(header, GetTabRect(i));
            header.Width = Width - header.X;
            var area = new TabHeaderAreaUIElement(null, this) { Rect = header };
            // The filter sees only this one header element, once per paint, whereas Infragistics
            // offers it every UI element as the element tree is built.
            if (filter.BeforeCreateChildElements(area))
                area.Draw(e.Graphics);
            filter.AfterCreateChildElements(area);
        }

        protected override Control.ControlCollection CreateControlsInstance()
        {
            return new TabControls(this);
        }

        protected override void OnSelecting(TabControlCancelEventArgs e)
        {
            base.OnSelecting(e);
            var handler = SelectedTabChanging;
            if (handler == null || e.Cancel)
                return;
            var args = new SelectedTabChangingEventArgs(m_tabs.FindByPage(e.TabPage));
            handler(this, args);
            e.Cancel = args.Cancel;
        }

        protected override void OnSelectedIndexChanged(EventArgs e)
        {
            base.OnSelectedIndexChanged(e);
            var current = SelectedTab;
            var handler = SelectedTabChanged;
            if (handler != null)
                handler(this, new SelectedTabChangedEventArgs(m_previous, current));
            m_previous = current;
        }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }

        /// <summary>Leaves the shared-controls page out of the tabs.</summary>
        private class TabControls : TabControl.ControlCollection
        {
            public TabControls(TabControl owner)
                : base(owner)
            {
            }

            public override void Add(Control value)
            {
                if (value is UltraTabSharedControlsPage)
                    return;
                base.Add(value);
            }
        }
    }

    public enum UltraTabControlStyle { Default, Flat, PropertyPage, PropertyPage2003, Wizard, VisualStudio, Office2003, VisualStudio2005, Office2007Ribbon, Excel, NotePage, NotePageFlat, StateButtons }

    public enum ViewStyle { Default, Standard, Office2000, Office2003, Office2007, VisualStudio2005 }

    public class UltraTabsCollection : IEnumerable
    {
        private readonly UltraTabControl m_control;
        private readonly List<UltraTab> m_tabs = new List<UltraTab>();

        internal UltraTabsCollection(UltraTabControl control)
        {
            m_control = control;
        }

        public int Count { get { return m_tabs.Count; } }

        public UltraTab this[int index] { get { return m_tabs[index]; } }

        /// <summary>
        /// A missing key gives null in this stub, whereas Infragistics keyed collections throw.
        /// </summary>
        public UltraTab this[string key] { get { return m_tabs.Find(t => t.Key == key); } }

        public void Add(UltraTab tab)
        {
            tab.Attach(m_control, m_tabs.Count);
            m_tabs.Add(tab);
            if (tab.TabPage == null)
                tab.TabPage = new UltraTabPageControl();
            if (!m_control.TabPages.Contains(tab.TabPage))
                m_control.TabPages.Add(tab.TabPage);
        }

        public UltraTab Add(string key, string text)
        {
            var tab = new UltraTab { Key = key, Text = text };
            Add(tab);
            return tab;
        }

        public void AddRange(UltraTab[] tabs)
        {
            foreach (var tab in tabs)
                Add(tab);
        }

        public bool Exists(string key)
        {
            return this[key] != null;
        }

        internal UltraTab FindByPage(TabPage page)
        {
            return page == null ? null : m_tabs.Find(t => t.TabPage == page);
        }

        internal int VisibleIndexBefore(UltraTab tab)
        {
            int index = 0;
            foreach (var other in m_tabs)
            {
                if (other == tab)
                    break;
                if (other.Visible)
                    index++;
            }
            return index;
        }

        public IEnumerator GetEnumerator()
        {
            return m_tabs.GetEnumerator();
        }
    }
}
