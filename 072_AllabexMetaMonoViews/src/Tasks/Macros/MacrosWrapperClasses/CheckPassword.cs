/*
 * Checks that two password controls hold the same text and gives both controls one shared
 * validation status. X_OLDPASS and X_NEWPASS are control aliases, looked up in the document edit
 * view. If either argument is empty, or either control is missing or does not implement
 * IValidateControl, the error is logged and nothing changes. If both fields have text, a mismatch
 * marks both Invalid, sets a message and shows a warning box. Each return path calls
 * InvokeStepComplete so the macro sequence can continue.
 */
using Allabex.Core.DomainControllers.Macro;
using Allabex.Core.Logging;
using Allabex.Core.MonoControls;
using Allabex.Core.Utils;
using Allabex.Meta.DomainObjects;
using Allabex.Meta.MonoViews.KSControls;
using Allabex.Meta.MonoViews.UI;
using Allabex.Meta.Views;
using Allabex.Meta.Views.Objects;
namespace Allabex.Meta.MonoViews.Tasks.Macros.MacrosWrapperClasses {
	/// <summary>
	/// Проверка 2х введенных паролей на совпадение
	/// </summary>
	public static class CheckPassword {
		/// <summary>
		/// Выполняет элемент макроса
		/// </summary>
		/// <param name="macro">Макрос</param>
		public static void Execute(MacroSequence macro) {
			// Both controls receive this one ControlStateInfo object, so they always show the same
			// status and description.
			DictionaryArguments macroArgs = (DictionaryArguments)macro.Arguments[MacroSequenceArguments.SourceView];

			string xOldPassword = macro.TryGetStringArgument("X_OLDPASS");
			string xNewPassword = macro.TryGetStringArgument("X_NEWPASS");

			if (string.IsNullOrEmpty(xOldPassword) || string.IsNullOrEmpty(xNewPassword)) {
				Loggers.Main.Error("CheckPassword: неверно заданы аргументы плагина.");
				macro.InvokeStepComplete();
				return;
			}

			// Both aliases are resolved in the same view; these casts throw if DocumentOutcomeInfo
			// or its View has a different type.
			MonoControl control = ((DocumentEditView)((DocumentOutcomeInfo)macro.DocumentOutcomeInfo).View).GetControlByAlias(xOldPassword);
			MonoControl control1 = ((DocumentEditView)((DocumentOutcomeInfo)macro.DocumentOutcomeInfo).View).GetControlByAlias(xNewPassword);

			if (control == null || control1 == null || !(control is IValidateControl) || !(control1 is IValidateControl)) {
				Loggers.Main.Error("CheckPassword: не найдены контролы с данными в указанных полях.");

				macro.InvokeStepComplete();
				return;
			}

			MonoToolTipManager toolTip = ((DocumentEditView)((DocumentOutcomeInfo)macro.DocumentOutcomeInfo).View).ToolTipManager;

			// If either field is empty, both statuses reset to None with no description, so no
			// mismatch is reported until both fields have text.
			if (string.IsNullOrEmpty(control.Text) || string.IsNullOrEmpty(control1.Text)) {
				macroArgs.ControlStateInfo.Status = ControlStatus.None;
				macroArgs.ControlStateInfo.ControlStatusDescription = string.Empty;

				((IValidateControl)control).SetControlStatus(macroArgs.ControlStateInfo, toolTip);
				((IValidateControl)control1).SetControlStatus(macroArgs.ControlStateInfo, toolTip);
				macro.InvokeStepComplete();
				return;
			}

			// The comparison is case-sensitive, so "Abc" against "abc" gives a non-zero result and
			// the pair is marked Invalid.
			bool valid = string.Compare(control.Text, control1.Text, false) == 0;

			macroArgs.ControlStateInfo.ControlStatusDescription = !valid ? "Введенные пароли не совпадают" : string.Empty;

			if (!valid) {
				ChooseBox.Show("Введенные пароли не совпадают", "Внимание", ChooseIcons.Warning);
			}

			macroArgs.ControlStateInfo.Status = !valid ? ControlStatus.Invalid : ControlStatus.None;

			((IValidateControl)control).SetControlStatus(macroArgs.ControlStateInfo, toolTip);
			((IValidateControl)control1).SetControlStatus(macroArgs.ControlStateInfo, toolTip);

			macro.InvokeStepComplete();
		}
	}
	//END class
}
