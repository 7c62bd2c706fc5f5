/*
 * Resolves the table alias named by the part of X_CONDITION before the first dot. It then reports
 * the step complete. All three paths end in InvokeStepComplete: when the outcome is not a
 * DocumentEditOutcomeInfo, when no alias is found, and when one is found.
 */
using Allabex.Core.DomainControllers.Macro;
using Allabex.Core.DomainObjects;
using Allabex.Core.Utils;
using Allabex.Meta.DomainObjects;

using Allabex.Meta.Views.Objects;
using System;
using System.Drawing.Printing;

namespace Allabex.Budget.MonoViews.Tasks.Macros.MacrosWrapperClasses
{
  public class RestrictExpandRow
  {
    public RestrictExpandRow()
    {
    }

    public static void Execute(MacroSequence macro)
    {
      DocumentEditOutcomeInfo outcomeInfo = macro.DocumentOutcomeInfo as DocumentEditOutcomeInfo;
      if (outcomeInfo == null)
      {
        MacroFunctionsManager2.InvokeStepComplete(macro);
        return;
      }
      string condition = macro.TryGetStringArgument("X_CONDITION");
      ObjectAliases.Alias alias = outcomeInfo.DocumentSettings.ObjectAliases.GetAliasByOrder(condition.Split('.')[0]);
      if (alias == null)
      {
        MacroFunctionsManager2.InvokeStepComplete(macro);
        return;
      }

      MacroFunctionsManager2.InvokeStepComplete(macro);
    }
  }
}
