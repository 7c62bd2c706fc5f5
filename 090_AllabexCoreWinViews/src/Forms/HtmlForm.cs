using System;
using System.Drawing;
using System.IO;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace Allabex.Core.WinViews.Forms
{
    /// <summary>
    /// A window showing an HTML report (a protocol, a journal): its text laid out by lines (block
    /// tags and table rows break lines, cells are separated by tabs), with a button to save the HTML
    /// to a file.
    /// </summary>
    public class HtmlForm : BaseForm
    {
        private readonly string m_html;
        private readonly TextBox m_text;

        /// <param name="caption">Caption of the window.</param>
        /// <param name="html">The HTML shown.</param>
        /// <param name="mdiChild">Shown inside the main window rather than as a window of its own.</param>
        public HtmlForm(string caption, string html, bool mdiChild)
        {
            m_html = html ?? string.Empty;
            Text = caption;
            Size = new Size(720, 520);
            m_text = new TextBox { Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Both, WordWrap = false, Dock = DockStyle.Fill, Text = ToText(m_html), Font = new Font(FontFamily.GenericMonospace, 9f), BackColor = SystemColors.Window };
            var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, Height = 36 };
            var close = new Button { Text = "Закрыть", DialogResult = DialogResult.Cancel, Width = 90 };
            close.Click += (s, e) => Close();
            var save = new Button { Text = "Сохранить...", Width = 100 };
            save.Click += (s, e) => SaveHtml();
            buttons.Controls.Add(close);
            buttons.Controls.Add(save);
            Controls.Add(m_text);
            Controls.Add(buttons);
            CancelButton = close;
            if (mdiChild && WinViews.MainForm != null && WinViews.MainForm.IsMdiContainer)
                MdiParent = WinViews.MainForm;
        }

        private void SaveHtml()
        {
            using (var dialog = new SaveFileDialog { Filter = "HTML (*.html)|*.html|Все файлы (*.*)|*.*", FileName = "report.html" })
            {
                if (dialog.ShowDialog(this) == DialogResult.OK)
                    File.WriteAllText(dialog.FileName, m_html, Encoding.UTF8);
            }
        }

        /// <summary>
        /// The text of HTML: scripts and styles dropped, line breaks at block tags and rows, tabs
        /// between cells, entities decoded.
        /// </summary>
        public static string ToText(string html)
        {
            var text = Regex.Replace(html, @"<(script|style)[^>]*>.*?</\1>", string.Empty, RegexOptions.Singleline | RegexOptions.IgnoreCase);
            text = Regex.Replace(text, @"\s*\r?\n\s*", " ");
            text = Regex.Replace(text, @"<\s*(br|/p|/div|/tr|/h[1-6]|/li|/table|hr)[^>]*>", "\r\n", RegexOptions.IgnoreCase);
            text = Regex.Replace(text, @"<\s*/t[dh]\s*>", "\t", RegexOptions.IgnoreCase);
            text = Regex.Replace(text, @"<[^>]+>", string.Empty);
            text = WebUtility.HtmlDecode(text);
            text = Regex.Replace(text, @"[ ]+\t", "\t");
            text = Regex.Replace(text, @"\t+\r\n", "\r\n");
            return Regex.Replace(text, @"(\r\n\s*){3,}", "\r\n\r\n").Trim();
        }
    }
}
