using System;
using System.Linq;
using System.Windows.Forms;

namespace Allabex.UpdateService.Installers
{
    /// <summary>
    /// Lays out the setup dialogs: the fields top to bottom, then OK and Cancel; OK closes the
    /// dialog only when its check passes.
    /// </summary>
    internal static class DialogButtons
    {
        public static void Add(Form form, Func<bool> onOk, params Control[] fields)
        {
            var ok = new Button { Text = "OK", Dock = DockStyle.Right };
            var cancel = new Button { Text = "Отмена", DialogResult = DialogResult.Cancel, Dock = DockStyle.Right };
            ok.Click += (s, e) =>
            {
                if (onOk())
                    form.DialogResult = DialogResult.OK;
            };
            var buttons = new Panel { Dock = DockStyle.Bottom, Height = 30 };
            buttons.Controls.Add(ok);
            buttons.Controls.Add(cancel);

            form.FormBorderStyle = FormBorderStyle.FixedDialog;
            form.StartPosition = FormStartPosition.CenterParent;
            form.Width = 420;
            form.Height = 80 + 24 * fields.Length;
            form.AcceptButton = ok;
            form.CancelButton = cancel;
            form.Controls.Add(buttons);
            // Docked to the top in reverse order, so the first field ends up at the top.
            foreach (var field in fields.Reverse())
                form.Controls.Add(field);
        }
    }
}
