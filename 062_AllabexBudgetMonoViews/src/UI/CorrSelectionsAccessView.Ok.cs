using System;
using Allabex.Budget.Views;
using Allabex.Core.MonoControls;

namespace Allabex.Budget.MonoViews.UI
{
    // The OK button's half of the form (the designer half wires btnOK.Click to it).
    public partial class CorrSelectionsAccessView
    {
        /// <summary>
        /// OK: the access the grid shows is set for the users, and the form closes with OK.
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            if (_usersAccessSet != null)
                _usersAccessSet(this, new CorrSelectionsAccessEventArgs());
            DialogResult = MonoDialogResult.OK;
            Close();
        }
    }
}
