/*
 * Rearranges the recipient block of a form according to the recipient type in the first data row.
 * The type decides whether four extra recipient fields are shown, and it sets a vertical offset.
 * The bank, account and note controls are then placed at tops derived from that offset. Visibility
 * is set through DictAccountValidDict.ApplyAttributes and positions through SetControlTopPosition.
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
using Allabex.Meta.Views.Controls;

namespace Allabex.Budget.MonoViews.Tasks.Macros.MacrosWrapperClasses
{
  public static class IlRecipTypeChange
  {
    public static void Execute(MacroSequence macro)
    {
      string recipTypeValue = ((RelationalOutcome)macro.DocumentOutcomeInfo.Outcome).Data.GetStringValue(0, "1.RECIP_TYPE");
      int offset = 0;

      // Type "1" hides the four fields with offset 85, and type "2" shows them with offset 135.
      // Any other value keeps offset 0 and leaves visibility unchanged.
      switch (recipTypeValue.Trim())
      {
        case "1":
          DictAccountValidDict.ApplyAttributes(macro, "2.RECIP_PASSP", "visible", false);
          DictAccountValidDict.ApplyAttributes(macro, "2.RECIP_INN1", "visible", false);
          DictAccountValidDict.ApplyAttributes(macro, "2.RECIP_NAME1", "visible", false);
          DictAccountValidDict.ApplyAttributes(macro, "2.RECIP_LACC", "visible", false);
          offset = 85;
          break;

        case "2":
          DictAccountValidDict.ApplyAttributes(macro, "2.RECIP_PASSP", "visible", true);
          DictAccountValidDict.ApplyAttributes(macro, "2.RECIP_INN1", "visible", true);
          DictAccountValidDict.ApplyAttributes(macro, "2.RECIP_NAME1", "visible", true);
          DictAccountValidDict.ApplyAttributes(macro, "2.RECIP_LACC", "visible", true);
          offset = 135;
          break;
      }

      // Rows are 25 units apart. With type "2", RECIP_BIC and RECIP_BANK go to top 135, RECIP_ACC
      // to 160 and NOTE2 to 185. With an unknown type the tops are 0, 25 and 50. Only RECIP_BANK
      // keeps its label in place.
      SetControlTopPosition(macro, "2.RECIP_BIC", offset, true);
      SetControlTopPosition(macro, "2.RECIP_BANK", offset, false);
      SetControlTopPosition(macro, "2.RECIP_ACC", offset + 25, true);
      SetControlTopPosition(macro, "2.NOTE2", offset + 50, true);

      MacroFunctionsManager2.InvokeStepComplete(macro);
    }

    /// <summary>
    /// Resolves bind data to a control code, then to the control. Controls that are not
    /// MonoUserControl are skipped. The label moves to the same top only when includeLabel is set
    /// and the control implements IKSControl.
    /// </summary>
    private static void SetControlTopPosition(MacroSequence macro, string bindData, int newPosition, bool includeLabel)
    {
      string controlCode = ((IDocumentEditView)((DocumentEditOutcomeInfo)macro.DocumentOutcomeInfo).View).GetControlCodeByBindData(bindData);
      MonoUserControl control = ((IDocumentEditView)((DocumentEditOutcomeInfo)macro.DocumentOutcomeInfo).View).GetControlByCode(controlCode) as MonoUserControl;

      if (control != null)
      {
        control.Top = newPosition;

        if(includeLabel && control is IKSControl)
        {
          (((IKSControl)control).LabelControl as MonoUserControl).Top = newPosition;
        }
      }
    }
  }
}
