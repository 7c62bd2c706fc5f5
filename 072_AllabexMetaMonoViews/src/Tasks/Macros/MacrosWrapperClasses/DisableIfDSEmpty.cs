/*
 * Enables or disables controls depending on whether one data table of the outcome has rows.
 * X_DSNUM selects the table through MacroUtils.GetTableIndex; without it the error is logged and
 * no control changes. Each X_FIELDS entry is either a grid code or a table.column binding, which
 * is resolved to its control code. When X_INVERT is "1", the rule is reversed, so the controls are
 * enabled only while the table is empty.
 */
using Allabex.Core.Collections;
using Allabex.Core.DomainControllers.Macro;
using Allabex.Core.Utils;
using Allabex.Meta.DomainObjects;
using Allabex.Meta.Views;
using Allabex.Meta.Views.Objects;
namespace Allabex.Meta.MonoViews.Tasks.Macros.MacrosWrapperClasses {
	public static class DisableIfDSEmpty {
		public static void Execute(MacroSequence macro) {
            string xFields = (string)macro.TryGetStringArgument("X_FIELDS");
            string xDsNum = (string)macro.TryGetStringArgument("X_DSNUM");
            string xInvert = (string)macro.TryGetStringArgument("X_INVERT");

            if (string.IsNullOrEmpty(xDsNum)) {
                ErrorHelper.LogError("DisableIfDSEmpty: не задан параметр dsNum");
                macro.InvokeStepComplete();
                return;
            }

            // Any X_INVERT other than "1", including a missing value, keeps normal mode.
            bool normalMode = string.Compare(xInvert, "1", true) != 0;
            int tableIndex = MacroUtils.GetTableIndex(xDsNum);
            // A table is empty when it has zero rows; GetTableIndex must give an index that exists
            // in Data.Tables.
            bool dsEmpty = ((Allabex.Core.Data.RelationalOutcome)macro.DocumentOutcomeInfo.Outcome).Data.Tables[tableIndex].Rows.Count == 0;

            string[] fields = xFields.Split(',');
            foreach (string field in fields) {
                string controlCode = string.Empty;
                // A bare code is used only when its control is a Grid; entries with more than one
                // dot are skipped.
                if (field.Split('.').Length == 1) {
                    if (((DocumentEditOutcomeInfo)macro.DocumentOutcomeInfo).GetControlType(field) == ControlType.Grid)
                        controlCode = field;
                } else if (field.Split('.').Length == 2) {
                    controlCode = ((IDocumentEditView)((DocumentEditOutcomeInfo)macro.DocumentOutcomeInfo).View).GetControlCodeByBindData(field);
                } else 
                    continue;

                // In normal mode, an empty table gives enabled "false" and a table with rows gives
                // "true"; inverted mode swaps the two.
                if (normalMode) {
                    SerializableDictionary<string, string> serializableDictionary = new SerializableDictionary<string, string>();
                    serializableDictionary.Add("enabled", dsEmpty ? "false" : "true");
                    ((IDocumentEditView)((DocumentEditOutcomeInfo)macro.DocumentOutcomeInfo).View).ApplyControlAttributes(controlCode, serializableDictionary);
                } else {
                    SerializableDictionary<string, string> serializableDictionary = new SerializableDictionary<string, string>();
                    serializableDictionary.Add("enabled", dsEmpty ? "true" : "false");
                    ((IDocumentEditView)((DocumentEditOutcomeInfo)macro.DocumentOutcomeInfo).View).ApplyControlAttributes(controlCode, serializableDictionary);
                }
            }

			macro.InvokeStepComplete();
		}
	}
}
