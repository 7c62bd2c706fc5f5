/*
 * Imports reports from Fincontrol for the chosen organizations and form codes. The view's import
 * request is checked for empty selections and then passed to ImportReports. A group operation can
 * also reach ImportReports again, with form and organization lists unpacked from its Additional
 * data. ImportReports runs one background command. For each pair it fetches from Fincontrol and
 * then imports the result into the model, reporting progress through OnProgress. A
 * UriFormatException gets an address warning, and any other failure is shown and logged.
 */
using System;
using System.Collections.Generic;
using Allabex.Core.Collections;
using Allabex.Core.DomainControllers.Abstract;
using Allabex.Core.DomainControllers.Abstract.Multithreading;
using Allabex.Core.DomainControllers.Abstract.Presenters;
using Allabex.Core.DomainObjects.EOD.ExchangeAdapters;
using Allabex.Core.Multithreading;
using Allabex.Core.Utils;
using Allabex.Core.Views.Events;
using Allabex.Core.Views.Multithreading;
using Allabex.Svod.DomainModels.EOD.SavedForm.Import;
using Allabex.Svod.Views.UI.Dictionary;
using Allabex.Svod.Views.UI.EOD;

namespace Allabex.Svod.DomainPresenters.Presenters.EOD.SavedForm.Import
{
  /// <summary>
  /// Представление
  /// </summary>
  public class FinControlImportPresenter : BaseSvodSimplePresenter<IFinControlImportView, FinControlImportModel>
  {
    /// <summary>
    /// Подписывается на события представления
    /// </summary>
    public override void SubscribeToViewEvents()
    {
      base.SubscribeToViewEvents();
      View.ImportFromFincontrol += View_ImportFromFincontrol;
      View.GroupOperation += View_GroupOperation;
    }

    /// <summary>
    /// Отписывается от событий представления
    /// </summary>
    public override void UnsubscribeFromViewEvents()
    {
      View.ImportFromFincontrol -= View_ImportFromFincontrol;
      View.GroupOperation -= View_GroupOperation;
      base.UnsubscribeFromViewEvents();
    }

    private void View_ImportFromFincontrol(IFinControlImportView sender, ViewEventArgs args)
    {
      var organizations = sender.Organizations;
      var formCodes = sender.FormCodes;
      // Organizations are checked first, so when both lists are empty only this warning appears.
      if (organizations == null || organizations.Count == 0)
      {
        ChooseBox.Show("Не выбрана ни одна организация или у выбранных организаций не проставлен ИНН", "Внимание", ChooseBoxButtons.Ok, ChooseIcons.Closed);
        return;
      }
      if (formCodes == null || formCodes.Count == 0)
      {
        ChooseBox.Show("Не выбрана ни одна форма для импорта", "Внимание", ChooseBoxButtons.Ok, ChooseIcons.Closed);
        return;
      }
      ImportReports(formCodes, organizations);
    }

    /// <summary>
    /// Has no checks of its own: the REIMPORT path calls it directly, without the emptiness checks
    /// done for the view's import request.
    /// </summary>
    private void ImportReports(IEnumerable<string> formCodes, List<FinControlOrganizationDescription> organizations)
    {
      BeginBackgroundCommand("Загрузка отчетов...", new BackgroundHandlerInViewContextBuilder((IBackgroundHandler bgHandler, out object result, object[] parameters) =>
      {
        result = null;
        // Form codes form the outer loop. With 2 forms and 3 organizations there are 6
        // fetch-and-import pairs, and all three organizations are handled for the first form
        // before the second form starts.
        foreach (var formCode in formCodes)
        {
          foreach (var org in organizations)
          {
            // The value ImportFromFincontrol returns is passed on as the name argument of
            // ImportFile for the same organization and form.
            var name = SimpleModel.ImportFromFincontrol(org, formCode);
            SimpleModel.ImportFile(bgHandler, org, formCode, name);
          }
        }
        return true;
      }).OnCompleted((s3, e3) =>
      {
      }).OnFailed((s2, e2) =>
      {
        // A malformed address gets a specific warning, and the view is brought to the foreground
        // only when the sender exposes a view context.
        if (e2 is UriFormatException)
        {
          ChooseBox.Show("Ошибка в адресе. Проверьте правильность ввода адреса", "Внимание", ChooseBoxButtons.Ok, ChooseIcons.Closed);
          var context = (s2 as IBackgroundHandlerInViewContext)?.ViewContext;
          context?.BringToForeground(null, true);
        }
        else
          ErrorHelper.ShowAndLogError(e2.Message, e2);
      }).OnProgress(OnProgress));
    }

    private void View_GroupOperation(IFinControlImportView sender, Views.UI.Dictionary.Abstract.ObjectGroupOperationEventArgs args)
    {
      switch (args.OperationCode)
      {
        // Opens only the first selected link; a null or empty selection does nothing.
        case "REPORT_FORM":
          if (args.ObjectLinks != null && args.ObjectLinks.Count > 0)
          {
            Report.SavedForm.ReportPresenter2.OpenReport(DataSource, args.ObjectLinks[0], null);
          }
          break;
        case "REIMPORT":
          // Additional must be a SerializableDictionary whose FORMS entry holds a List<string> and
          // whose LINK_ORGANIZATION entry holds a List<FinControlOrganizationDescription>; any
          // other shape makes these casts throw.
          var ser = (SerializableDictionary<string, object>) args.Additional;
          var formCodes = (List<string>)ser["FORMS"];
          var organization = (List<FinControlOrganizationDescription>)ser["LINK_ORGANIZATION"];
          ImportReports(formCodes, organization);
          // Operation codes other than these two are ignored.
          break;
      }
    }
  }
}
