// Stands in for Infragistics.Win.UltraWinStatusBar.UltraStatusPanel and ProgressBarInfo (Infragistics WinForms,
// commercial, not available here): a panel of a status bar, shown by a ToolStripStatusLabel or, for the
// Progress style, a ToolStripProgressBar.
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinStatusBar
{
    public class UltraStatusPanel
    {
        private ToolStripItem m_item;
        private string m_text;
        private bool m_visible = true;
        private int m_width = 100;
        private readonly ProgressBarInfo m_progress;

        public UltraStatusPanel()
        {
            m_progress = new ProgressBarInfo(this);
        }

        public string Key { get; set; }

        /// <summary>
        /// Read only when the panel is added, like SizingMode; a change afterwards does not rebuild
        /// its item, unlike Infragistics, where the panel takes on the new style.
        /// </summary>
        public PanelStyle Style { get; set; }

        public PanelSizingMode SizingMode { get; set; }

        /// <summary>
        /// Only stored, like WrapText; neither limits the width nor wraps the text.
        /// </summary>
        public int MinWidth { get; set; }

        public DefaultableBoolean WrapText { get; set; }

        public Appearance Appearance { get; set; }

        public ProgressBarInfo ProgressBarInfo { get { return m_progress; } }

        public string Text
        {
            get { return m_text; }
            set
            {
                m_text = value;
                // Progress panels never show the text.
                if (m_item is ToolStripStatusLabel)
                    m_item.Text = value;
            }
        }

        public bool Visible
        {
            get { return m_visible; }
            set
            {
                m_visible = value;
                if (m_item != null)
                    m_item.Visible = value;
            }
        }

        public int Width
        {
            get { return m_width; }
            set
            {
                m_width = value;
                if (m_item != null && SizingMode != PanelSizingMode.Spring)
                    m_item.Width = value;
            }
        }

        internal ToolStripProgressBar ProgressBar { get { return m_item as ToolStripProgressBar; } }

        internal ToolStripItem CreateItem()
        {
            if (Style == PanelStyle.Progress)
            {
                var bar = new ToolStripProgressBar { AutoSize = false, Width = m_width, Style = m_progress.Style == UltraWinProgressBar.ProgressBarStyle.Continuous ? ProgressBarStyle.Continuous : ProgressBarStyle.Blocks };
                m_item = bar;
                m_progress.Apply();
            }
            else
            {
                var label = new ToolStripStatusLabel { Text = m_text, Spring = SizingMode == PanelSizingMode.Spring, TextAlign = System.Drawing.ContentAlignment.MiddleLeft };
                if (SizingMode != PanelSizingMode.Spring && SizingMode != PanelSizingMode.Automatic)
                {
                    label.AutoSize = false;
                    label.Width = m_width;
                }
                // Only the foreground colour of the Appearance is applied; other settings stay
                // unused.
                if (Appearance != null && Appearance.HasForeColor)
                    label.ForeColor = Appearance.ForeColor;
                m_item = label;
            }
            m_item.Visible = m_visible;
            return m_item;
        }
    }

    public class ProgressBarInfo
    {
        private readonly UltraStatusPanel m_panel;
        private int m_minimum;
        private int m_maximum = 100;
        private int m_value;

        internal ProgressBarInfo(UltraStatusPanel panel)
        {
            m_panel = panel;
        }

        public int Minimum { get { return m_minimum; } set { m_minimum = value; Apply(); } }

        public int Maximum { get { return m_maximum; } set { m_maximum = value; Apply(); } }

        public int Value { get { return m_value; } set { m_value = value; Apply(); } }

        public int SegmentWidth { get; set; }

        /// <summary>
        /// Label and ShowLabel are only stored: the progress bar shows no text, unlike
        /// Infragistics, where a progress panel can show a label such as the percentage.
        /// </summary>
        public string Label { get; set; }

        public bool ShowLabel { get; set; }

        public UltraWinProgressBar.ProgressBarStyle Style { get; set; }

        internal void Apply()
        {
            var bar = m_panel.ProgressBar;
            if (bar == null)
                return;
            bar.Minimum = m_minimum;
            bar.Maximum = m_maximum;
            bar.Value = System.Math.Max(m_minimum, System.Math.Min(m_maximum, m_value));
        }
    }
}
