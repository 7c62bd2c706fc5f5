/*
 * Switches the layout of an account dictionary form according to a field in the first row of the
 * document data. X_CTRLMODE picks the field that drives the change: "1.dict", "1.purpose" or
 * "1.state". Each branch sets visible, readonly or enabled flags on controls and pages through
 * ApplyAttributes, which IlRecipTypeChange also calls. Unmatched modes or field values change
 * nothing. The step is then reported complete.
 */
using System;

using Allabex.Core.DomainControllers.Macro;
using Allabex.Core.MonoViews.Utils;
using Allabex.Meta.DomainObjects;
using Allabex.Core.DomainObjects;
using Allabex.Core.Collections;
using Allabex.Meta.Views;
using Allabex.Meta.Views.Objects;
using Allabex.Core.Utils;
using Allabex.Core.Data;
using Allabex.Core.MonoControls;
using Allabex.Meta.MonoViews.UI;
using System.Windows.Forms;
using Allabex.Core.Logging;


namespace Allabex.Budget.MonoViews.Tasks.Macros.MacrosWrapperClasses
{
  public static class DictAccountValidDict
  {
    public static void Execute(MacroSequence macro)
    {
      // The mode passes through KSSmartCast before matching. Any value other than "1", "2" or "3"
      // skips every branch.
      string crtlModeStr = MacroUtils.KSSmartCast(macro.TryGetStringArgument("X_CTRLMODE"));

      switch (crtlModeStr)
      {
        case "1":
          {
            string dict = ((RelationalOutcome)macro.DocumentOutcomeInfo.Outcome).Data.GetStringValue(0, "1.dict");

            // Value "1" shows bic and bank_n, hides cpaccount, paccount_n and cpsumkind, makes
            // cbcorr read-only and disables the SUMKIND and CASH pages. Value "2" is its mirror
            // image. The value is trimmed first, so padded codes still match.
            switch (dict.Trim())
            {
              case "1":
                ApplyAttributes(macro, "1.cpaccount", "visible", false);
                ApplyAttributes(macro, "1.paccount_n", "visible", false);
                ApplyAttributes(macro, "1.bic", "visible", true);
                ApplyAttributes(macro, "1.bank_n", "visible", true);
                ApplyAttributes(macro, "1.cpsumkind", "visible", false);

                ApplyAttributes(macro, "1.cbcorr", "readonly", true);

                ApplyAttributes(macro, "DICT_ACCOUNT_PAGE_SUMKIND", "enabled", false);
                ApplyAttributes(macro, "DICT_ACCOUNT_PAGE_CASH", "enabled", false);
                break;

              case "2":
                ApplyAttributes(macro, "1.bic", "visible", false);
                ApplyAttributes(macro, "1.bank_n", "visible", false);
                ApplyAttributes(macro, "1.cpaccount", "visible", true);
                ApplyAttributes(macro, "1.paccount_n", "visible", true);
                ApplyAttributes(macro, "1.cpsumkind", "visible", true);

                ApplyAttributes(macro, "1.cbcorr", "readonly", false);

                ApplyAttributes(macro, "DICT_ACCOUNT_PAGE_SUMKIND", "enabled", true);
                ApplyAttributes(macro, "DICT_ACCOUNT_PAGE_CASH", "enabled", true);
                break;
            }

            break;
          }

        case "2":
          {
            string purpose = ((RelationalOutcome)macro.DocumentOutcomeInfo.Outcome).Data.GetStringValue(0, "1.purpose");
            
            switch (purpose.Trim())
            {
              // Purpose "1" clears sort_sn and sort_n in the first row of the first data table
              // before disabling the sort_sn control and the KBK page. Purpose "2" only re-enables
              // them and does not restore cleared values.
              case "1":
                ((RelationalOutcome)macro.DocumentOutcomeInfo.Outcome).Data.Tables[0].Rows[0].SetCellValue(
                  "sort_sn", DBNull.Value);
                ((RelationalOutcome)macro.DocumentOutcomeInfo.Outcome).Data.Tables[0].Rows[0].SetCellValue(
                  "sort_n", DBNull.Value);


                ApplyAttributes(macro, "1.sort_sn", "enabled", false);
                ApplyAttributes(macro, "DICT_ACCOUNT_PAGE_KBK", "enabled", false);
                break;
              case "2":
                ApplyAttributes(macro, "1.sort_sn", "enabled", true);
                ApplyAttributes(macro, "DICT_ACCOUNT_PAGE_KBK", "enabled", true);
                break;
            }

            break;
          }

        case "3":
          {
            string state = ((RelationalOutcome)macro.DocumentOutcomeInfo.Outcome).Data.GetStringValue(0, "1.state");
            
            // Only state "2" enables DATE_CLOSE. Every other value, including an empty one,
            // disables it.
            switch (state.Trim())
            {
              case "2":
                ApplyAttributes(macro, "1.DATE_CLOSE", "enabled", true);
                break;

              default:
                ApplyAttributes(macro, "1.DATE_CLOSE", "enabled", false);
                break;
            }

            break;
          }
      }

      MacroFunctionsManager2.InvokeStepComplete(macro);
    }

    /// <summary>
    /// An alias with exactly one dot, such as "1.bic", is bind data and is resolved to a control
    /// code. Any other string, such as DICT_ACCOUNT_PAGE_CASH, is used as the control code itself.
    /// </summary>
    public static void ApplyAttributes(MacroSequence macro, string @alias, string attributeName, bool value)
    {
      string controlCode = @alias;

      if (@alias.Split('.').Length == 2)
      {
        controlCode = ((IDocumentEditView)((DocumentEditOutcomeInfo)macro.DocumentOutcomeInfo).View).GetControlCodeByBindData(@alias);
      }

      // The flag is sent as the text "true" or "false" in a one-entry attribute map.
      SerializableDictionary<string, string> attrs = new SerializableDictionary<string, string>() { { attributeName, value ? "true" : "false" } };
      
      ((IDocumentEditView)((DocumentEditOutcomeInfo)macro.DocumentOutcomeInfo).View).ApplyControlAttributes(controlCode, attrs);
    }
  }
}
