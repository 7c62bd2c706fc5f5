/*
 * Fills a text box with the decrypted form of a stored field value. X_CTRLNAME names a KSTextBox2
 * by control code, and X_FIELD names the field read from row 0 of the outcome data. If the outcome
 * is not a DocumentEditOutcomeInfo, or the control is missing or of another type, the step
 * completes without any change.
 */
using System;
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
	/// Расшифровка пароля
	/// </summary>
	public class DecryptPassword {
		public DecryptPassword() {

		}
		/// <summary>
		/// Выполнение DecryptPassword
		/// </summary>
		/// <param name="macro">Макрос</param>
		/// X_CTRLNAME - контрол
		/// X_FIELD - поле
		public static void Execute(MacroSequence macro) {
			string xControlCode = macro.TryGetStringArgument("X_CTRLNAME");
			string xFieldName = macro.TryGetStringArgument("X_FIELD");

			DocumentEditOutcomeInfo info = macro.DocumentOutcomeInfo as DocumentEditOutcomeInfo;

			if (info == null) {
				macro.InvokeStepComplete();
				return;
			}

			KSTextBox2 control = ((DocumentEditView)info.View).GetControlByCode(xControlCode) as KSTextBox2;

			if (control == null) {
				macro.InvokeStepComplete();
				return;
			}

			object value = MacroUtils.GetValue(info.Outcome.Data, 0, xFieldName);

			// A DBNull cell leaves the control text as it was, instead of decrypting an empty
			// value.
			if (value != DBNull.Value) {
				control.Text = CryptoManager.Decrypt(value.ToString());
			}

			macro.InvokeStepComplete();
		}
	}
	//END class
}
