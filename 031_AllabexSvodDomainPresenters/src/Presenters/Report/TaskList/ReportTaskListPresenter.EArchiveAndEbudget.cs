/*
 * Implements task-list actions that move saved report forms between this list, an e-card archive
 * and an external load model. Sending splits the selection into forms with stored files, which
 * become e-card uploads, and forms only marked for printing, which go to the selection handler
 * under the key "SEND_TO_EARC". Reloading keeps only forms whose row has an EPBS_STATUS, ticks the
 * matching rows of an EbudgetReportLoadModel and loads them, then refreshes the list on success.
 * The other methods open child or modal presenters built from Model.OutcomeIdentifier or resolve a
 * form's stored archive link. The send, reload and link methods catch failures and report them
 * through ExceptionUtils instead of rethrowing.
 */
using Allabex.Core.Collections;
using Allabex.Core.Data;
using Allabex.Core.DomainControllers.Abstract.Multithreading;
using Allabex.Core.DomainControllers.Abstract.Presenters;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.DomainModels.Storage;
using Allabex.Core.DomainObjects.FileArchive;
using Allabex.Core.Identifiers;
using Allabex.Core.Multithreading;
using Allabex.Core.Utils;
using Allabex.Core.Views.Abstract.Frame;
using Allabex.Core.Views.Abstract.ViewContext;
using Allabex.Core.Views.Events;
using Allabex.Core.Views.Multithreading;
using Allabex.Core.Views.ViewStates;
using Allabex.FileArchive.DomainObjects.OutcomeIdentifiers;
using Allabex.Reports.DomainControllers;
using Allabex.Svod.DomainModels;
using Allabex.Svod.DomainModels.EOD.EBudget;
using Allabex.Svod.DomainModels.Report.TaskList;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Dictionary.SystemDictions;
using Allabex.Svod.DomainObjects.ModelIdentifiers.EOD.Export;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Report.TaskList;
using Allabex.Svod.DomainPresenters.Presenters.Dictionary.Abstract;
using Allabex.Svod.DomainPresenters.Presenters.EOD;
using Allabex.Svod.DomainPresenters.Presenters.EOD.SavedForm;
using Allabex.Svod.DomainPresenters.Tasks;
using Allabex.Svod.Utils;
using Allabex.Svod.Utils.Enums;
using Allabex.Svod.Utils.Structures.EDS;
using Allabex.Svod.Utils.Structures.Report.SavedForm;
using Allabex.Svod.Utils.Utils;
using Allabex.Svod.Views.UI;
using Allabex.Svod.Views.UI.Report.TaskList;
using Allabex.Svod.Views.ViewStates;
using Allabex.TaskSchedulerService.Common.Tasks;
using Allabex.Utilities;
using Allabex.Utilities.Serialization;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Allabex.Svod.DomainPresenters.Presenters.Report.TaskList
{
  public abstract partial class ReportTaskListPresenter<TViewInterface, TModel> : BaseDictionaryPresenter<TViewInterface, TModel, ReportTaskListPresenterDeps<TViewInterface, TModel>>
    where TViewInterface : IReportTaskListView
    where TModel : IReportTaskListModel
  {
    private async Task SendToEarcAsync(List<ISavedFormInfo> savedForms, CancellationToken cancellationToken)
    {
      // Both lists are filled inside the background delegate and read after it returns, so they
      // live outside it.
      List<ISavedFormInfo> savedFormsForPrint = new List<ISavedFormInfo>();
      List<ISavedFormInfo> savedFormsForExport = new List<ISavedFormInfo>();
      try
      {
        FileArchiveTaskArguments arguments = await TaskBuilder.FromAsync(async ct =>
        {
          Model.FillSavedForms(savedForms);

          foreach (ISavedFormInfo savedForm in savedForms)
          {
            DataRow savedFormRow = Model.GetSavedFormRow(savedForm);
            // A readable form with a PDF or TXT path goes to export. A readable form with no files
            // falls through and is still taken for printing if IsPrint is set. For example, IsRead
            // true, both paths empty and IsPrint true lands in the print list. A form with neither
            // flag lands in no list.
            if (savedForm.IsRead)
            {
              if (!savedFormRow["PDF_FILE_PATH"].IsNullOrDBNullOrEmpty() || !savedFormRow["TXT_FILE_PATH"].IsNullOrDBNullOrEmpty())
              {
                savedFormsForExport.Add(savedForm);
                continue;
              }
            }
            if (savedForm.IsPrint)
            {
              savedFormsForPrint.Add(savedForm);
              continue;
            }
          }
          // Arguments are requested only when something is to be exported; a null result skips the
          // upload block below.
          return savedFormsForExport.Count > 0 ? await EArchiveTasks.GetArgumentsForEaAsync(DataSource, savedFormsForExport, ct) : null;
        }).RunInViewContext(ViewContext, "Отправка отчетов в архив...");
        // The upload runs only when argument building produced at least one e-card.
        if (arguments != null && arguments.Ecards != null && arguments.Ecards.Count > 0)
        {
          var uploadsDataSource = await EArchiveTasks.GetEaDataSourceAsync(DataSource, cancellationToken);
          // Only the fileItem part of the returned tuple is used; a non-empty value is shown as an
          // HTML protocol.
          var str = (await EArchiveTasks.CreateEcardSilentAsync(arguments.Ecards, uploadsDataSource, DataSource, cancellationToken)).fileItem;
          if (!string.IsNullOrEmpty(str))
            View.ShowHtmlProtocol(str);

          // The files referenced by every e-card transfer are deleted after the upload call,
          // whether or not a protocol came back.
          foreach (var item in arguments.Ecards)
          {
            foreach (var item2 in item.FileTransfers)
              PathHelper.DeleteFile(item2.FilePath);
          }
        }
        if (savedFormsForPrint.Count > 0)
          await OnValuesSelectingAsync(new SelectingViewEventArgs("SEND_TO_EARC", savedFormsForPrint), cancellationToken);
        // Reached when no form qualified for either path, so the user gets a message instead of
        // silence.
        if (savedFormsForPrint.Count == 0 && savedFormsForExport.Count == 0)
          await ChooseBox.ShowAsync("Нет прав на отправку отчетов в архив");
      }
      catch (Exception ex)
      {
        ExceptionUtils.SaveAndShowError(DataSource, "Ошибка при отправке отчетов в архив", ex);
      }
    }
    /// <summary>
    /// Batch export needs exactly one period. A null identifier, a null period list or a count
    /// other than one all end in the prompt at the bottom.
    /// </summary>
    private async Task OnBatchExportAsync(CancellationToken cancellationToken)
    {
      IReportTaskListIdentifier outcomeIdentifier = Model.OutcomeIdentifier;
      if (outcomeIdentifier != null)
      {
        List<Period> periods = outcomeIdentifier.Periods;
        if (periods != null && periods.Count == 1)
        {
          // The view state starts with empty hierarchy and form links; only the single period is
          // carried over through the identifier.
          SavedFormBatchExportViewState viewState = new SavedFormBatchExportViewState
          {
            BudgetHierarchyLinks = new SerializableDictionary<int, List<int?>>(),
            FormLinks = new List<int>()
          };
          SavedFormBatchExportIdentifier identifier = new SavedFormBatchExportIdentifier
          {
            Period = outcomeIdentifier.Periods[0]
          };

          // Opens as a child frame; the return skips the prompt below.
          await SavedFormBatchExportPresenterRunner.OpenAndBuildAsync(DataSource, null, identifier, FrameType.Child, null, null, viewState, null, null, null, cancellationToken);
          return;
        }
      }
      await ChooseBox.ShowAsync("Выберите один период");
    }
    private async Task ImportFromEbudgetAsync(CancellationToken cancellationToken)
    {
      // With no outcome identifier the method does nothing. Otherwise the identifier's tree links
      // are passed to the modal loader under the key "LINKS".
      IReportTaskListIdentifier outcomeIdentifier = Model.OutcomeIdentifier;
      if (outcomeIdentifier != null)
      {
        await EbudgetReportLoadPresenterRunner.OpenAndBuildAsync(DataSource, null, new BaseDictionaryIdentifier
        {
          AdditionalParams = new SerializableDictionary<string, object>
          {
            ["LINKS"] = outcomeIdentifier.GetTreeLinks()
          }
        }, FrameType.Modal, null, null, null, null, null, null, cancellationToken);
      }
    }
    private async Task ImportFromEbudget2Async(List<ISavedFormInfo> savedForms, CancellationToken cancellationToken)
    {
      // Only forms that already have an EPBS_STATUS in their row are reloaded; the rest of the
      // selection is ignored.
      List<ISavedFormInfo> epbsSavedForms = new List<ISavedFormInfo>();
      foreach (ISavedFormInfo savedForm in savedForms)
      {
        DataRow savedFormRow = Model.GetSavedFormRow(savedForm);
        if (!savedFormRow["EPBS_STATUS"].IsNullOrDBNullOrEmpty())
        {
          epbsSavedForms.Add(savedForm);
          continue;
        }
      }
      if (epbsSavedForms.Count == 0)
      {
        await ChooseBox.ShowAsync("Для загрузки новых версий отчетов необходимо выбрать формы, которые ранее уже были загружены из ЕПБС");
        return;
      }
      // FillSavedForms runs on the filtered list only, before the period, pair and form-code sets
      // are derived from it.
      Model.FillSavedForms(epbsSavedForms);

      // Each load date is the day after the date DateUtils.GetPeriodEnd returns for the form's
      // period. Distinct collapses forms sharing a period, so two forms of the same period give
      // one date.
      var periods = epbsSavedForms.Select(sf => DateUtils.GetPeriodEnd((int)sf.PeriodType, sf.PeriodNumber, sf.PeriodYear).AddDays(1)).Distinct().ToList();
      // Distinct (budget, organization) pairs, so a pair shared by several forms is ticked once.
      var treePairs = epbsSavedForms.Select(sf => (sf.BudgetLink, sf.OrganizationLink)).Distinct().ToList();
      var forms = epbsSavedForms.Select(sf => sf.FormCode).Distinct().ToList();
      try
      {
        var taskState = await TaskBuilder.FromAsync<TaskState>(async (p, ct) =>
        {
          // The load model is resolved and built inside the task, so its tables exist before any
          // row is ticked.
          EbudgetReportLoadModel ebudgetModel = await SvodStaticModelProvider.ResolveModelAsync<EbudgetReportLoadModel>(DataSource, cancellationToken: ct);
          await ebudgetModel.BuildAsync(p, ct);

          foreach ((int budgetLink, int orgLink) in treePairs)
          {
            // Marks CHECKED on table 0 rows matching both links of each pair; the links are
            // interpolated as numbers into the filter.
            foreach (DataRow row in ebudgetModel.DataSet.Tables[0].Select($"LINK_ORGANIZATION = {orgLink} AND LINK_BUDGET = {budgetLink}"))
              row["CHECKED"] = 1;
          }

          foreach (var formCode in forms)
          {
            // Form codes are inserted into the filter strings inside single quotes.
            foreach (DataRow row in ebudgetModel.DataSet.Tables[1].Select($"FORM_CODE = '{formCode}'"))
              row["CHECK"] = 1;

            // Besides the form's own rows, table 1 rows whose CODE is listed for the form in table
            // 5 are ticked too.
            foreach (var template in ebudgetModel.DataSet.Tables[5].Select($"FORM_CODE = '{formCode}'"))
            {
              foreach (DataRow row in ebudgetModel.DataSet.Tables[1].Select($"CODE = '{template["CODE"]}'"))
                row["CHECK"] = 1;
            }
          }

          // The load runs in Sync mode over the collected dates and returns the task state used
          // below.
          return await ebudgetModel.LoadReportsFromEBAsync(periods, EbudgetReportLoadType.Sync, ct);
        }).RunInViewContext(ViewContext, "Загрузка новых версий отчетов из ЕПБС...");

        // The protocol is shown whatever the result; the list is reloaded only when the result
        // type is Ok.
        View.ShowHtmlProtocol(taskState.ResultText);

        if (taskState.ResultType == TaskResultType.Ok)
          await AutoReloadAsync(cancellationToken: cancellationToken);
      }
      catch (Exception ex)
      {
        ExceptionUtils.SaveAndShowError(DataSource, "Ошибка при загрузке отчетов из ЕПБС", ex);
      }
    }
    private async Task TryOpenEArchiveLinkAsync(ISavedFormInfo savedForm, CancellationToken cancellationToken)
    {
      string link = string.Empty;
      string protocol = string.Empty;

      DataRow savedFormRow = Model.GetSavedFormRow(savedForm);
      // Without a stored archive link there is nothing to look up, so the method returns quietly.
      string archLink = savedFormRow.GetString("R_SAVED_FORM_EARCHIVE_LINK");
      if (string.IsNullOrEmpty(archLink))
        return;

      try
      {
        // Reads the monitor entry for the link under "export_earc"; its DATA column holds the link
        // string and PROTOCOL the text.
        DataTable dt = await TaskBuilder.FromAsync(async ct =>
          await LoadDataProxy.SysMonitorValueByLinkAsync(DataSource, "export_earc", null, archLink, ct)
        )
        .RunInViewContext(ViewContext, "Чтение информации...");

        // An empty result table shows nothing at all.
        if (dt.HasRows(0))
        {
          DataRow row = dt.Rows[0];
          link = row.GetString("DATA");
          protocol = row.GetString("PROTOCOL");
          // When the e-card extension or its data source is missing, an error message replaces the
          // archive view.
          var uploadsDataSource = ReportManagerPresenter.EcardsExtension?.GetDataSource();
          if (uploadsDataSource != null)
          {
            LinkString strEcard = new LinkString(link);
            // If the link string yields e-cards, each is opened through the view, but only when
            // the view implements IFileArchiveView; otherwise nothing opens. With no e-cards the
            // stored protocol is shown instead.
            if (strEcard.Ecards != null && strEcard.Ecards.Count > 0)
            {
              if (View is IFileArchiveView arch)
              {
                foreach (var item in strEcard.Ecards)
                  arch.EcardOpen(uploadsDataSource, item);
              }
            }
            else
              View.ShowHtmlProtocol(protocol, "Системный монитор");
          }
          else
            ChooseBox.ShowError("Модуль \"Электронный архив\" не подключен или не может быть использован текущим пользователем...");
        }
      }
      catch (Exception ex)
      {
        ExceptionUtils.SaveAndShowError(DataSource, "Ошибка", ex);
      }
    }
  }
}
