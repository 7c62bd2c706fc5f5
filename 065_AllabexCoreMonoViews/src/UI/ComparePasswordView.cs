/*
 * Password prompt that compares the typed text with the password passed to the constructor and
 * sets DialogResult to OK on a match; on a mismatch it either shows an error and sets Cancel or
 * leaves the form open, as chosen by closeError.
 */
using System;
using Allabex.Core.MonoControls;
using Allabex.Core.MonoViews.Controls;
using Allabex.Core.MonoViews.Utils;
using Allabex.Core.Utils;
using Allabex.Core.MonoControls.Misc;
using Allabex.Core.MonoControls.MonoGtkEditors;

namespace Allabex.Core.MonoViews.UI
{
	public partial class ComparePasswordView : MonoForm
	{
		private bool m_closeError;
		private string m_comparePass;

		public ComparePasswordView(string comparePass, bool closeError)
		{
			InitializeComponent ();

			m_comparePass = comparePass;
			m_closeError = closeError;
		}

		private void ComparePasswordView_Load(object sender, EventArgs e)
		{
			Icon = ResourceProvider.ResourceProvider.LoadIconFromImage("allabex");
			FormUtils.SetPlatformSpecificFont(this);
		}

		private void ultraButton2_Click(object sender, EventArgs e)
		{
			DialogResult = MonoDialogResult.Cancel;
		}

		private void ultraButton1_Click(object sender, EventArgs e)
		{
			OK ();
		}

		/// <summary>
		/// Shared by the OK button and the Enter key, so both paths keep the same rules.
		/// </summary>
		private void OK()
		{
			// String equality here is exact and case-sensitive.
			if (m_comparePass == ultraTextEditor1.Text)
			{
				DialogResult = MonoDialogResult.OK;
			}
			else if (m_closeError)
			{
				ChooseBox.Show("Неверный пароль!", "Ввод пароля", ChooseBoxButtons.Ok, ChooseIcons.Error);
				DialogResult = MonoDialogResult.Cancel;
			}
		}

		private void ultraTextEditor1_KeyPress(object sender, MonoKeyPressEventArgs e)
		{
			// Enter arrives as a carriage return, so pressing Enter in the editor acts like
			// clicking OK.
			if (e.KeyChar == '\r')
			{
				OK ();
			}
		}
	}
}
