/*
 * Builds and runs a modal dialog: a text beside an optional system icon, and a row of buttons
 * whose captions the caller gives. Both Show overloads reduce to ShowDialog with a one-based
 * default button number. The answer is the one-based number of the button pressed, or -1 when the
 * dialog is closed any other way.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Allabex.Core.Utils;

namespace Allabex.Core.WinViews.Controls
{
    /// <summary>
    /// The WinForms message box of the shell: the text, an icon and the buttons given by caption;
    /// answers with the index of the button pressed (-1 when closed without one).
    /// </summary>
    public class WinChooseBox : IChooseBox
    {
        public int Show(string text, string caption, ChooseIcons icon, string defaultButton, params string[] arrayButtons)
        {
            var index = Array.IndexOf(arrayButtons, defaultButton);
            // With buttons Yes, No and default No, IndexOf gives 1, so the default is button 2; a
            // default not found in the array falls back to button 1.
            return ShowDialog(text, caption, icon, arrayButtons, index < 0 ? 1 : index + 1);
        }

        public int Show(string text, string caption, ChooseIcons icon, string buttons, int defaultButton)
        {
            // Captions come from one semicolon-separated string, so "OK;Cancel" gives two buttons;
            // here the default is already one-based.
            return ShowDialog(text, caption, icon, buttons.Split(';'), defaultButton);
        }

        private static int ShowDialog(string text, string caption, ChooseIcons icon, string[] buttons, int defaultButton)
        {
            using (var form = new Form())
            {
                form.Text = caption;
                form.FormBorderStyle = FormBorderStyle.FixedDialog;
                form.MinimizeBox = false;
                form.MaximizeBox = false;
                form.ShowInTaskbar = false;
                form.StartPosition = FormStartPosition.CenterParent;
                form.AutoSize = true;
                form.AutoSizeMode = AutoSizeMode.GrowAndShrink;
                form.Padding = new Padding(12);

                var layout = new TableLayoutPanel { ColumnCount = 2, RowCount = 2, AutoSize = true, Dock = DockStyle.Fill };
                var image = IconOf(icon);
                if (image != null)
                    layout.Controls.Add(new PictureBox { Image = image.ToBitmap(), SizeMode = PictureBoxSizeMode.AutoSize, Margin = new Padding(0, 0, 12, 0) }, 0, 0);
                layout.Controls.Add(new Label { Text = text, AutoSize = true, MaximumSize = new Size(480, 0), Margin = new Padding(0, 4, 0, 12) }, 1, 0);

                var panel = new FlowLayoutPanel { FlowDirection = FlowDirection.RightToLeft, AutoSize = true, Dock = DockStyle.Fill };
                var result = -1;
                // The panel lays out right to left, so adding the last button first leaves the
                // buttons reading left to right in the given order.
                for (int i = buttons.Length - 1; i >= 0; i--)
                {
                    // The for variable is shared by all iterations, so each click handler needs
                    // its own copy.
                    var index = i;
                    var button = new Button { Text = buttons[i], AutoSize = true, MinimumSize = new Size(80, 0) };
                    button.Click += (s, e) =>
                    {
                        result = index + 1;
                        form.Close();
                    };
                    panel.Controls.Add(button);
                    // A default outside 1 to the button count matches no button, and the dialog
                    // then has no accept button.
                    if (i + 1 == defaultButton)
                        form.AcceptButton = button;
                }
                layout.Controls.Add(panel, 0, 1);
                layout.SetColumnSpan(panel, 2);
                form.Controls.Add(layout);
                // The main form owns the dialog only while it is visible; otherwise the dialog is
                // shown without an owner.
                form.ShowDialog(WinViews.MainForm != null && WinViews.MainForm.Visible ? WinViews.MainForm : null);
                return result;
            }
        }

        private static Icon IconOf(ChooseIcons icon)
        {
            // Maps by numeric value: 0 gives no icon; 2, 3 and 4 give the question, warning and
            // error icons; anything else gives information.
            switch ((int)icon)
            {
                case 0:
                    return null;
                case 2:
                    return SystemIcons.Question;
                case 3:
                    return SystemIcons.Warning;
                case 4:
                    return SystemIcons.Error;
                default:
                    return SystemIcons.Information;
            }
        }
    }
}
