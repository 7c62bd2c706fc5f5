/*
 * Stores the encrypted text of a text box into a field of the outcome data. X_CTRLNAME names a
 * KSTextBox2 by control code, and X_FIELD names the cell written in row 0. If the outcome is not a
 * DocumentEditOutcomeInfo, or the control is missing or of another type, the step ends without
 * writing. DecryptPassword reads such a field back into a text box.
 */
using Allabex.Core.DomainControllers.Macro;
using Allabex.Core.Security;
using Allabex.Core.Utils;
using Allabex.Meta.DomainControllers;
using Allabex.Meta.MonoViews.KSControls;
using Allabex.Meta.MonoViews.UI;
using Allabex.Meta.Views.Objects;

namespace Allabex.Meta.MonoViews.Tasks.Macros.MacrosWrapperClasses
{
	/// <summary>
	/// Шифрование пароля
	/// </summary>
	public class EncryptPassword
	{
		public EncryptPassword()
		{

		}
		/// <summary>
		/// Выполнение EncryptPassword
		/// </summary>
		/// <param name="macro">Макрос</param>
		/// X_CTRLNAME - контрол
		/// X_FIELD - поле
		public static void Execute(MacroSequence macro)
		{
			string xControlCode = macro.TryGetStringArgument("X_CTRLNAME");
			string xFieldName = macro.TryGetStringArgument("X_FIELD");

			DocumentEditOutcomeInfo info = macro.DocumentOutcomeInfo as DocumentEditOutcomeInfo;

			if (info == null)
			{
				macro.InvokeStepComplete();
				return;
			}

			KSTextBox2 control = ((DocumentEditView)info.View).GetControlByCode(xControlCode) as KSTextBox2;

			if (control == null)
			{
				macro.InvokeStepComplete();
				return;
			}

			// The text is encrypted as it is, empty text included, and replaces the value in row 0
			// of the named field.
			MacroUtils.SetCellValue(info.Outcome.Data, xFieldName, 0, CryptoManager.Encrypt(control.Text));

			macro.InvokeStepComplete();
		}

	}
}
