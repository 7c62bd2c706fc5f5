// Stands in for Infragistics.Win.Misc.UltraDesktopAlert (Infragistics WinForms, commercial, not available here):
// small alert windows popped up at the bottom right of the screen, each with a caption, an image and a text link;
// they close by themselves after a delay when AutoClose is on.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Infragistics.Win.Misc
{
    public enum MultipleWindowDisplayStyle { Default, Cascade, Tiled }

    public enum AnimationSpeed { Default, Slow, Medium, Fast, UltraFast }

    /// <summary>What an alert window shows, and the caller's data it carries.</summary>
    public class UltraDesktopAlertShowWindowInfo
    {
        public object Data { get; set; }

        public string Caption { get; set; }

        public Image Image { get; set; }

        public string Text { get; set; }
    }

    public delegate void DesktopAlertClosedHandler(object sender, DesktopAlertClosedEventArgs e);

    public delegate void DesktopAlertLinkClickedHandler(object sender, DesktopAlertLinkClickedEventArgs e);

    public class DesktopAlertClosedEventArgs : EventArgs
    {
        public DesktopAlertClosedEventArgs(UltraDesktopAlertShowWindowInfo windowInfo)
        {
            WindowInfo = windowInfo;
        }

        public UltraDesktopAlertShowWindowInfo WindowInfo { get; private set; }
    }

    public class DesktopAlertLinkClickedEventArgs : EventArgs
    {
        public DesktopAlertLinkClickedEventArgs(UltraDesktopAlertShowWindowInfo windowInfo)
        {
            WindowInfo = windowInfo;
        }

        public UltraDesktopAlertShowWindowInfo WindowInfo { get; private set; }
    }

    public class UltraDesktopAlert : Component
    {
        private readonly List<Form> m_windows = new List<Form>();

        public MultipleWindowDisplayStyle MultipleWindowDisplayStyle { get; set; }

        /// <summary>
        /// Only stored: this stub opens and closes its windows at once, where Infragistics animates
        /// an alert window's showing and hiding at this speed.
        /// </summary>
        public AnimationSpeed AnimationSpeed { get; set; }

        public float Opacity { get; set; } = 1f;

        public DefaultableBoolean AutoClose { get; set; }

        /// <summary>Milliseconds an alert window stays open when AutoClose is on.</summary>
        public int AutoCloseDelay { get; set; }

        public event DesktopAlertClosedHandler DesktopAlertClosed;

        public event DesktopAlertLinkClickedHandler DesktopAlertLinkClicked;

        /// <summary>Opens an alert window for the info; cascaded windows are moved up one above another.</summary>
        public void Show(UltraDesktopAlertShowWindowInfo windowInfo)
        {
            // A plain fixed-size tool window with the caption as its title stands for the alert,
            // unlike Infragistics, which paints its own styled alert window; Tiled and Cascade
            // both just stack the windows upward here.
            var window = new Form
            {
                FormBorderStyle = FormBorderStyle.FixedToolWindow,
                ShowInTaskbar = false,
                TopMost = true,
                StartPosition = FormStartPosition.Manual,
                Size = new Size(300, 100),
                Text = windowInfo.Caption,
                Opacity = Opacity
            };
            if (windowInfo.Image != null)
                window.Controls.Add(new PictureBox { Image = windowInfo.Image, Dock = DockStyle.Left, Width = 40, SizeMode = PictureBoxSizeMode.CenterImage });
            var link = new LinkLabel { Text = windowInfo.Text, Dock = DockStyle.Fill, Name = "link" };
            link.LinkClicked += (s, e) =>
            {
                var handler = DesktopAlertLinkClicked;
                if (handler != null)
                    handler(this, new DesktopAlertLinkClickedEventArgs(windowInfo));
            };
            window.Controls.Add(link);
            link.BringToFront();
            var area = Screen.PrimaryScreen.WorkingArea;
            var offset = MultipleWindowDisplayStyle == MultipleWindowDisplayStyle.Default ? 0 : m_windows.Count * (window.Height + 4);
            window.Location = new Point(area.Right - window.Width, area.Bottom - window.Height - offset);
            window.FormClosed += (s, e) =>
            {
                m_windows.Remove(window);
                var handler = DesktopAlertClosed;
                if (handler != null)
                    handler(this, new DesktopAlertClosedEventArgs(windowInfo));
            };
            if (AutoClose == DefaultableBoolean.True && AutoCloseDelay > 0)
            {
                var timer = new Timer { Interval = AutoCloseDelay };
                timer.Tick += (s, e) => { timer.Dispose(); window.Close(); };
                window.FormClosed += (s, e) => timer.Dispose();
                timer.Start();
            }
            m_windows.Add(window);
            window.Show();
        }

        /// <summary>Closes every alert window.</summary>
        public void CloseAll()
        {
            foreach (var window in m_windows.ToArray())
                window.Close();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                CloseAll();
            base.Dispose(disposing);
        }
    }
}
