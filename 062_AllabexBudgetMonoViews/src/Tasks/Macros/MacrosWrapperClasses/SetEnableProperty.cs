/*
 * Implements two macro steps that run inside a macro sequence and read their inputs from the
 * macro's argument dictionary. SetEnableProperty finds edit-view controls from column references
 * and changes their "editable" attribute according to a mode. UserPrompt shows a choice dialog and
 * decides whether the macro goes on. Each step ends by calling MacroFunctionsManager2:
 * InvokeStepComplete continues the sequence, while InvokeTaskComplete ends the task.
 */
using System.Drawing;
using System.Linq;
using Allabex.Core.Collections;
using Allabex.Core.DomainControllers.Macro;
using Allabex.Core.MonoControls;
using Allabex.Core.MonoViews.Utils;
using Allabex.Core.Utils;
using Allabex.Core.Views;
using Allabex.Core.Views.Objects;
using Allabex.Meta.DomainObjects;
using Allabex.Meta.MonoViews.KSControls;
using Allabex.Meta.MonoViews.UI;
using Allabex.Meta.Views.Controls;
using Allabex.Meta.Views.Objects;

namespace Allabex.Budget.MonoViews.Tasks.Macros.MacrosWrapperClasses
{
    #region SetEnableProperty

    public static class SetEnableProperty
    {
        public static void Execute(MacroSequence macro)
        {
            var docInfo = macro.DocumentOutcomeInfo as DocumentEditOutcomeInfo;

            // Without document-edit outcome info there are no controls to change, so the step
            // completes at once.
            if (docInfo == null)
            {
                MacroFunctionsManager2.InvokeStepComplete(macro);
                return;
            }

            // COLUMNNAMES is a comma-separated list of "order.field" entries, for example
            // "1.NAME". The first part is resolved through GetAliasByOrder and the second is
            // matched to a column.
            var columnNames = (string) macro.Arguments["COLUMNNAMES"];
            int mode;
            // If MODE does not parse, TryParse leaves mode at 0, so the step acts as mode 0.
            int.TryParse((string) macro.Arguments["MODE"], out mode);

            foreach (string columnName in columnNames.Split(','))
            {
                // Entries without exactly one dot are skipped.
                if (columnName.Split('.').Length != 2)
                    continue;

                string aliasName = docInfo.DocumentSettings.ObjectAliases.GetAliasByOrder(columnName.Split('.')[0]).Name;
                string fieldName = columnName.Split('.')[1];

                // Matching ignores case and accepts either ColumnName or KeyColumnName. Schemas
                // whose TableName is null are ignored. When several controls match, the last one
                // is used.
                IKSControl ctrl =
                    (from controlSchema in docInfo.DocumentSchema.ControlSchemas.Values
                     where controlSchema.TableName != null && 
                           controlSchema.TableName.Equals(aliasName, System.StringComparison.InvariantCultureIgnoreCase)
                     where
                         controlSchema.ColumnName.Equals(fieldName, System.StringComparison.InvariantCultureIgnoreCase) ||
                         controlSchema.KeyColumnName.Equals(fieldName, System.StringComparison.InvariantCultureIgnoreCase)
                     select
                         (docInfo.View as BaseDocumentEditView).GetControlByCode(controlSchema.ObjectCode) as
                         IKSControl).LastOrDefault();

                if (ctrl == null)
                    continue;

                string value = string.Empty;
                // Mode 0 gives "1" and mode 1 gives "0". Mode 2 flips from Enabled, so a disabled
                // control gets "1". Mode 3 flips from ReadOnly, giving "2" when editable and "1"
                // when read-only. Any other mode leaves the value empty, and the control is not
                // changed.
                switch (mode)
                {
                    case 0:
                        value = "1";
                        break;
                    case 1:
                        value = "0";
                        break;
                    case 2:
                        value = !((MonoControl) ctrl).Enabled ? "1" : "0";
                        break;
                    case 3:
                        value = !ctrl.ReadOnly ? "2" : "1";
                        break;
                }

                if (!string.IsNullOrEmpty(value))
                {
                    KSControlMixin.ApplyAttributes(ctrl,
                                                   new SerializableDictionary<string, string>
                                                       {
                                                           {"editable", value}
                                                       });

                    // The colour is chosen after the attribute is applied, so ReadOnly already
                    // shows the new state. Read-only controls take the style back colour, required
                    // editable controls take the required-field colour, and editable controls that
                    // allow empty values take Color.Empty.
                    if (mode == 3)
                        ((MonoControl) ctrl).BackColor = ctrl.ReadOnly ? StyleManager.BackColor : (ctrl.AllowEmpty ? Color.Empty : Allabex.Core.Views.SystemColors.KSColors.IsRequiredFieldColor);
                }
            }

            // Completion is signalled once after all entries, even when nothing matched.
            MacroFunctionsManager2.InvokeStepComplete(macro);
        }

    }

    #endregion

    #region UserPrompt

    public static class UserPrompt
    {
        public static void Execute(MacroSequence macro)
        {
            string message = MacroUtils.KSSmartCast(macro.Arguments["X_MSG"], false);
            string strButtons = MacroUtils.KSSmartCast(macro.Arguments["X_BUTTONS"]);

            // ChooseBox expects the button captions separated by semicolons, so the
            // comma-separated argument is converted first.
            int buttonDialog = ChooseBox.Show(message, "Внимание", ChooseIcons.Question,
                              strButtons.Replace(',', ';'));

            // The prompt arguments are removed from the macro before completion is signalled.
            macro.ClearMacroArguments("X_MSG", "X_BUTTONS");
            // Only result 1 lets the macro continue to its next step. Any other result ends the
            // whole task.
            if (buttonDialog != 1)
                MacroFunctionsManager2.InvokeTaskComplete(macro);
            else
                MacroFunctionsManager2.InvokeStepComplete(macro);
        }
    }

    #endregion
}
