// Stands in for Infragistics.Win.UltraWinStatusBar.UltraStatusBar (Infragistics WinForms, commercial, not
// available here): a real WinForms StatusStrip; each UltraStatusPanel is shown as a status label or, for the
// Progress style, a progress bar.
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinStatusBar
{
    public class UltraStatusBar : StatusStrip, ISupportInitialize
    {
        private readonly StatusPanelsCollection m_panels;

        public UltraStatusBar()
        {
            m_panels = new StatusPanelsCollection(this);
        }

        public StatusPanelsCollection Panels { get { return m_panels; } }

        /// <summary>
        /// ViewStyle and the appearance properties are only stored; the StatusStrip is drawn in its
        /// usual style.
        /// </summary>
        public ViewStyle ViewStyle { get; set; }

        public Appearance Appearance { get; set; }

        public Appearance PanelAppearance { get; set; }

        public DefaultableBoolean UseAppStyling { get; set; }

        /// <summary>
        /// Empty here, as is EndInit, so nothing is deferred during initialization.
        /// </summary>
        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }
    }

    public enum ViewStyle { Default, Standard, Office2003, Office2007, VisualStudio2005 }

    public enum PanelStyle { Text, Progress, AutoStatusText, Button, Date, Time, ControlContainer, MDIList }

    public enum PanelSizingMode { Fixed, Automatic, Adjustable, Spring }

    public class StatusPanelsCollection : IEnumerable
    {
        private readonly UltraStatusBar m_bar;
        private readonly List<UltraStatusPanel> m_panels = new List<UltraStatusPanel>();

        internal StatusPanelsCollection(UltraStatusBar bar)
        {
            m_bar = bar;
        }

        public int Count { get { return m_panels.Count; } }

        public UltraStatusPanel this[int index] { get { return m_panels[index]; } }

        public UltraStatusPanel this[string key] { get { return m_panels.Find(p => p.Key == key); } }

        public void Add(UltraStatusPanel panel)
        {
            m_panels.Add(panel);
            m_bar.Items.Add(panel.CreateItem());
        }

        public UltraStatusPanel Add(string key)
        {
            var panel = new UltraStatusPanel { Key = key };
            Add(panel);
            return panel;
        }

        public void AddRange(UltraStatusPanel[] panels)
        {
            foreach (var panel in panels)
                Add(panel);
        }

        public IEnumerator GetEnumerator()
        {
            return m_panels.GetEnumerator();
        }
    }
}
