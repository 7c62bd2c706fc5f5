/*
 * Checks that the account number matches the BIC on the edit form and marks both controls with the
 * result. The X_ACCOUNT and X_BIC arguments give the aliases of the two controls. The status is
 * written into the ControlStateInfo of the source-view arguments. It is then pushed to both
 * controls with the view's tooltip manager.
 */
using Allabex.Core.DomainControllers.Macro;
using Allabex.Meta.Views.Objects;
using Allabex.Core.MonoControls;
using Allabex.Core.MonoControls.Grid;
using Allabex.Core.MonoControls.Shared;
using Allabex.Core.Collections;
using Allabex.Meta.MonoViews.UI;
using Allabex.Meta.MonoViews.KSControls;
using Allabex.Core.Logging;
using Allabex.Core.MonoViews.Utils;
using Allabex.Core.Utils;
using Allabex.Core.Views.Objects;
using Allabex.Meta.Views.Controls;

namespace Allabex.Budget.MonoViews.Tasks.Macros.MacrosWrapperClasses
{
  public static class CheckAccountAndBic
  {
    public static void Execute(MacroSequence macro)
    {
      DictionaryArguments args =(DictionaryArguments) macro.Arguments[MacroSequenceArguments.SourceView];
      string bicsourceAlias = macro.TryGetStringArgument("X_BIC");
      string accntsourceAlias = macro.TryGetStringArgument("X_ACCOUNT");

      // Both aliases are required. If one is missing, the problem is logged and the step ends
      // without touching any control.
      if (string.IsNullOrEmpty(bicsourceAlias) || string.IsNullOrEmpty(accntsourceAlias))
      {
        Loggers.Main.Error("CheckAccountAndBIC: неверно заданы аргументы плагина.");
        MacroFunctionsManager2.InvokeStepComplete(macro);
        return;
      }

      MonoControl accnt = ((DocumentEditView)((BaseViewableOutcomeInfo)macro.DocumentOutcomeInfo).View).GetControlByAlias(accntsourceAlias);
      MonoControl bnk = ((DocumentEditView)((BaseViewableOutcomeInfo)macro.DocumentOutcomeInfo).View).GetControlByAlias(bicsourceAlias);

      // Both controls must exist and implement IValidateControl, because the status is set through
      // that interface.
      if (accnt == null || bnk == null || !(accnt is IValidateControl) || !(bnk is IValidateControl))
      {
        Loggers.Main.Error("CheckAccountAndBIC: не найдены контролы с данными в указанных полях.");
        MacroFunctionsManager2.InvokeStepComplete(macro);
        return;
      }

      MonoToolTipManager toolTipManager = ((DocumentEditView)((BaseViewableOutcomeInfo)macro.DocumentOutcomeInfo).View).ToolTipManager;

      // When either field is empty there is nothing to compare, so both controls are reset to OK
      // with an empty description.
      if (string.IsNullOrEmpty(accnt.Text) || string.IsNullOrEmpty(bnk.Text))
      {
        args.ControlStateInfo.Status = ControlStatus.OK;
        args.ControlStateInfo.ControlStatusDescription = string.Empty;
        ((IValidateControl)accnt).SetControlStatus(args.ControlStateInfo, toolTipManager);
        ((IValidateControl)bnk).SetControlStatus(args.ControlStateInfo, toolTipManager);
        MacroFunctionsManager2.InvokeStepComplete(macro);
        return;
      }


      // PayProperties.CheckAccount decides the result. The same ControlStateInfo instance is then
      // applied to both controls, so both show one status and one message.
      bool bic_acc_ok = PayProperties.CheckAccount(accnt.Text, bnk.Text);

      args.ControlStateInfo.ControlStatusDescription = bic_acc_ok ? string.Empty : "Не соответствие счета и БИК";
      args.ControlStateInfo.Status = bic_acc_ok ? ControlStatus.OK : ControlStatus.Error;

      ((IValidateControl)accnt).SetControlStatus(args.ControlStateInfo, toolTipManager);
      ((IValidateControl)bnk).SetControlStatus(args.ControlStateInfo, toolTipManager);

      MacroFunctionsManager2.InvokeStepComplete(macro);
    }
  }
}
