/*
 * Macro step that copies the part of a text box's text before the first '@' into a field of the
 * document data; for example, "user@host" gives "user", and text without '@' is copied whole.
 * Outside an edit document, or when the control is missing or not a KSTextBox2, nothing is
 * written, but the step is still reported complete.
 */
namespace Allabex.Meta.MonoViews.Tasks.Macros.MacrosWrapperClasses
{
    using Allabex.Core.DomainControllers.Macro;
    using Allabex.Core.DomainObjects;
    using Allabex.Core.Data;
    using Allabex.Core.Utils;
    using Allabex.Meta.MonoViews.KSControls;
    using Allabex.Meta.MonoViews.UI;
    using Allabex.Meta.Views.Objects;
    using System;

    public class SetEmailLogin
    {
        public static void Execute(MacroSequence macro)
        {
            string cName = macro.TryGetStringArgument("X_CTRLNAME");
            string field = macro.TryGetStringArgument("X_FIELD");
            DocumentEditOutcomeInfo docInfo = macro.DocumentOutcomeInfo as DocumentEditOutcomeInfo;
            if (docInfo == null)
            {
                MacroFunctionsManager2.InvokeStepComplete(macro, new object[0]);
                return;
            }
            KSTextBox2 control = ((DocumentEditView)docInfo.View).GetControlByCode(cName) as KSTextBox2;
            if (control == null)
            {
                MacroFunctionsManager2.InvokeStepComplete(macro, new object[0]);
                return;
            }
            string result = control.Text.Split(new[] { '@' })[0];
            // The value is written to row 0 of the outcome data.
            MacroUtils.SetCellValue(((RelationalOutcome)docInfo.Outcome).Data, field, 0, result);
            MacroFunctionsManager2.InvokeStepComplete(macro, new object[0]);
        }
    }
}
