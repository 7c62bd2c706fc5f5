using System.Windows.Forms;

namespace Allabex.Core.WinViews.Forms
{
    /// <summary>
    /// The base of the shell's windows: shown centred on the main window, F1 opens its help.
    /// </summary>
    public class BaseForm : Form
    {
        public BaseForm()
        {
            StartPosition = FormStartPosition.CenterParent;
            KeyPreview = true;
        }

        /// <summary>
        /// Sets the window up once its controls are made: the icon of the main window.
        /// </summary>
        protected virtual void Initialize()
        {
            if (WinViews.MainForm != null && WinViews.MainForm.Icon != null)
                Icon = WinViews.MainForm.Icon;
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            if (e.KeyCode == Keys.F1 && !e.Handled)
                e.Handled = Utils.HelpManager.ShowHelp(this);
        }
    }
}
