#region

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Threading;
using Allabex.Core;
using Allabex.Core.Collections;
using Allabex.Core.Data;
using Allabex.Core.DomainControllers;
using Allabex.Core.DomainControllers.Abstract;
using Allabex.Core.DomainControllers.Abstract.SimplePresenters;
using Allabex.Core.DomainControllers.Abstract.Events.CompleteEventArgs;
using Allabex.Core.DomainControllers.Abstract.Multithreading;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.DomainObjects.Desktop;
using Allabex.Core.Exceptions;
using Allabex.Core.Logging;
using Allabex.Core.Multithreading;
using Allabex.Core.Tasks;
using Allabex.Core.Utils;
using Allabex.Core.Views.Abstract.ViewContext;
using Allabex.Core.Views.Events;
using Allabex.Core.Views.UI.Abstract;
using Allabex.Svod.DomainModels.Tasks;
using Allabex.Svod.DomainPresenters.Presenters.Options;
using Allabex.Svod.DomainPresenters.Tasks;
using Allabex.Svod.Utils;
using Allabex.Svod.Utils.Enums;
using Allabex.Svod.Utils.Structures;
using Allabex.Svod.Utils.Structures.Dictionary;
using Allabex.Svod.Utils.Structures.EDS;
using Allabex.Svod.Utils.Utils;
using Allabex.Svod.Views;
using Allabex.Svod.Views.UI;
using Allabex.Svod.Views.UI.Abstract;
using Allabex.Svod.Views.UI.Dictionary.Abstract;
using Allabex.Svod.Views.UI.Report.SavedForm;

#endregion

namespace Allabex.Svod.DomainPresenters.Presenters
{
  using Tasks = Allabex.Svod.DomainModels.Tasks.Tasks;
  using Allabex.Svod.DomainModels.Report.TaskList;
  using Allabex.Svod.Utils.Structures.Report.SavedForm;
  /// <summary>
  ///   Defines the <see cref="BaseSvodSimplePresenter{TViewInterface,TModel}"/> type.
  /// </summary>
  /// <typeparam name="TViewInterface">selectedView, implements type IView</typeparam>
  /// <typeparam name="TModel">selectedView, implements type ISimpleModel</typeparam>
  public class BaseSvodSimplePresenter
    <TViewInterface, TModel> : SimplePresenter<TViewInterface, TModel>
    where TViewInterface : IView where TModel : ISimpleModel
  {
    /// <summary>
    ///   Презентер без модели (модель приходит при открытии).
    /// </summary>
    public BaseSvodSimplePresenter()
    {
    }

    /// <summary>
    ///   Презентер со своей моделью (окно приходит при открытии).
    /// </summary>
    public BaseSvodSimplePresenter(TModel model)
      : base(model)
    {
    }

    /// <summary>
    ///   Результат (данные) модели презентера; null, если модель его не хранит.
    /// </summary>
    public IOutcome Outcome
    {
      get
      {
        var model = SimpleModel as IBaseModel;
        return model == null ? null : model.Outcome;
      }
    }

    /// <summary>
    ///   Gets a value indicating whether в режиме отладки или нет.
    /// </summary>
    public static bool IsDebugMode
    {
      get
      {
        return !SvodApplication.IsWebClient && SmartApplication.Context.IsDebugMode;
      }
    }

    /// <summary>
    /// Возвращает признак того, запущен ли презентер в фоновой задаче.
    /// </summary>
    public bool IsInThread
    {
      get
      {
        return ViewUtils.IsInThread(View);
      }
    }

    /// <summary>
    /// Доп. настройки для Presenter'а
    /// </summary>
    public virtual SvodPresenterSettings PresenterSettings
    {
      get
      {
        return new SvodPresenterSettings
                 {
                   AddSaveButtonHandler = true
                 };
      }
    }

    /// <summary>
    ///   The subscribes to view events.
    /// </summary>
    public override void SubscribeToViewEvents()
    {
      base.SubscribeToViewEvents();

      // подписываемся на события
      var view = View as IBaseSvodView;

      if (view != null)
      {
        view.OpenUserSettings += View_OpenUserSettings;
        view.SendItemsToDesktop += View_SendItemsToDesktop;

        view.OpenSavedForm += OnOpenSavedForm;
        view.DataSigned += OnDataSigned;
        view.SaveEvent += BaseSvodViewOnSaveEvent;
        view.ExecuteTask += View_ExecuteTask;
      }

      var webView = View as IWebPrintableView;

      if (webView != null)
      {
        webView.PrintWebReports += View_OnPrintWebReports;
      }
    }

    /// <summary>
    /// Обработчик события подготовки контекста печати на сервере
    /// </summary>
    /// <param name="sender"> Представление в котором инициируется событие </param>
    /// <param name="args"> Аргументы события </param>
    private void View_OnPrintWebReports(
      IBaseSvodView sender, PrintWebReportsEventArgs args)
    {
      this.OnPrintReport(args.PrintArgs, args.Dictionary);
    }

    /// <summary>
    /// Обработчик события создания контекста для печати экземпляра формы на сервере
    /// </summary>
    /// <param name="printArgs">
    /// Агрументы печати
    /// </param>
    /// <param name="additional">
    /// Словарь параметров для печати
    /// </param>
    public void OnPrintReport(
      PrintReportEventArgs printArgs, SerializableDictionary<string> additional)
    {
      // TEMPLATE and PROCEDURE overwrite the values on every saved form; ForEach assumes
      // SavedForms is not null here, while the check further down allows for null.
      if (additional.ContainsKey("TEMPLATE"))
      {
        printArgs.SavedForms.ForEach(
          sf => sf.TemplateName = additional["TEMPLATE"].ToString());
      }

      if (additional.ContainsKey("PROCEDURE"))
      {
        printArgs.SavedForms.ForEach(
          sf => sf.PrintProcedure = additional["PROCEDURE"].ToString());
      }

      if (additional.ContainsKey("LINK_PRINT_FORM"))
      {
        // A printable link is applied only when every saved form shares one data source; with
        // mixed sources the link from the dictionary is ignored and each form keeps its own.
        if (printArgs.SavedForms.Select(sf => sf.DataSource).Distinct().Count() == 1)
        {
          printArgs.SavedForms.ForEach(
            sf => sf.PrintFormLink = additional.GetIntValue("LINK_PRINT_FORM"));
        }
      }

      if (this.WebPrintableView != null)
      {
        this.WebPrintableView.SetAdditionalPrintOptions(printArgs);

        // Batch printing through the task list model only happens for more than one saved form; a
        // single form, or a model that is not a task list, falls through to the ordinary print
        // path below.
        if (printArgs.SavedForms != null && printArgs.SavedForms.Count > 1)
        {
          var taskList = this.SimpleModel as IReportTaskListModel;

          if (taskList != null)
          {
            taskList.PrintOptions = printArgs.PrintOptions;
            taskList.SavedForms = printArgs.SavedForms;

            taskList.Store();

            // The batch path returns before SetPrintResult is called, so the web view learns about
            // the batch only through the BATCH_PRINT entry holding the saved form links. Add
            // throws if the key is already present.
            additional.Add(
              "BATCH_PRINT",
              printArgs.SavedForms.Select(sf => sf.SavedFormLink).ToList());
            return;
          }
        }
      }

      // A print failure is shown to the user and swallowed, so SetPrintResult below still runs and
      // the web view always receives a result, even after an error.
      try
      {
        this.OnBasePrintReport(View as IBaseSvodView, printArgs, additional);
      }
      catch (Exception e)
      {
        ChooseBox.ShowError(e.Message, "Ошибка печати");
      }

      if (this.WebPrintableView != null)
      {
        this.WebPrintableView.SetPrintResult(printArgs, additional);
      }
    }

    /// <summary>
    ///   The unsubscribe from view events.
    /// </summary>
    public override void UnsubscribeFromViewEvents()
    {
      // отписываемся от событий
      var view = View as IBaseSvodView;

      if (view != null)
      {
        view.OpenUserSettings -= View_OpenUserSettings;
        view.SendItemsToDesktop -= View_SendItemsToDesktop;

        view.OpenSavedForm -= OnOpenSavedForm;
        view.DataSigned -= OnDataSigned;
        view.SaveEvent -= BaseSvodViewOnSaveEvent;
        view.ExecuteTask -= View_ExecuteTask;
      }

      var webView = View as IWebPrintableView;

      if (webView != null)
      {
        webView.PrintWebReports -= View_OnPrintWebReports;
      }

      // The base unsubscription runs last, mirroring SubscribeToViewEvents where the base runs
      // first, so handlers are removed in reverse order of attachment.
      base.UnsubscribeFromViewEvents();
    }

    /// <summary>
    /// Called when [opened].
    /// </summary>
    /// <param name="viewState">State of the view.</param>
    public override void OnOpened(Core.Views.ViewStates.IViewState viewState)
    {
      base.OnOpened(viewState);

      if (PresenterSettings.AddSaveButtonHandler)
      {
        BaseSvodPresenterUtils.AddSaveButtonHandler(View);
      }
    }

    /// <summary>
    /// Метод вызывается в случае ошибки построения
    /// </summary>
    /// <param name="sender">
    /// Отправитель события. Должен быть представителем Presenter
    /// </param>
    /// <param name="error"> Ошибка </param>
    protected override void OnBuildFailed(object sender, Exception error)
    {
      Tasks.SaveAndShowSvodError(
         "Возникла ошибка при построении", error);
    }

    /// <summary>
    /// Called when [reloading].
    /// </summary>
    /// <returns>
    /// True - On Refresh View Implementation complete, otherwise - fail
    /// </returns>
    public override bool OnReloading()
    {
      var svodView = View as IBaseSvodView;

      if (svodView != null)
      {
        // Both view hooks run before base.OnReloading so the view can prepare before the reload
        // starts; a view implementing both interfaces gets both calls.
        svodView.BeforeStartReload();
      }

      var refView = View as IRefreshView;

      if (refView != null)
      {
        refView.BeforeRefresh();
      }

      return base.OnReloading();
    }

    /// <summary>
    /// Called when [reloaded].
    /// </summary>
    /// <param name="sender">The sender.</param>
    /// <param name="args">The
    /// <see cref="CompleteEventArgs"/>
    /// instance containing the event data.</param>
    public override void OnReloaded(object sender, ReloadCompleteEventArgs args)
    {
      // Если не удалось построить данные
      var refView = View as IRefreshView;

      if (refView != null)
      {
        refView.AfterRefresh(args.CompleteState);
      }

      // On the web client the base reload completion is skipped; only the refresh hook and the
      // save button handler run.
      if (!SvodApplication.IsWebClient)
      {
        base.OnReloaded(sender, args);
      }

      // The save button handler is added again after every reload, as well as on open, presumably
      // because reloading may rebuild the view's controls; RemoveSaveButtonHandler on close undoes
      // it.
      if (PresenterSettings.AddSaveButtonHandler)
      {
        BaseSvodPresenterUtils.AddSaveButtonHandler(View);
      }
    }

    /// <summary>
    /// Called when [updated].
    /// </summary>
    /// <param name="sender">The sender.</param>
    /// <param name="args">The
    /// <see cref="CompleteEventArgs"/>
    /// instance containing the event data.</param>
    public override void OnUpdated(object sender, UpdateCompleteEventArgs args)
    {
      // The view is told the update finished only on success; failures are reported through
      // OnUpdateFailed instead.
      if (args.CompleteState == CompleteState.Success)
      {
        var updateView = View as IUpdateView;

        if (updateView != null)
        {
          updateView.CompleteUpdate();
        }
      }
    }

    /// <summary>
    /// Метод вызывается в случае события обоновления упал как ошибка
    /// </summary>
    /// <param name="sender">
    /// Отправитель события. Должен быть представителем Presenter
    /// </param>
    /// <param name="error"> Ошибка </param>
    protected override void OnUpdateFailed(object sender, Exception error)
    {
      Tasks.SaveAndShowSvodError(
         "Возникла ошибка при обновлении", error);
    }

    /// <summary>
    /// Метод обработки события перестроения формы.
    /// </summary>
    /// <param name="selectedValues">
    /// выделенные значения
    /// </param>
    protected void OnReloadOutcomeInfo(DictionaryList selectedValues)
    {
      var baseView = View as IBaseSvodView;
      if (baseView != null)
      {
        baseView.OnReloadOutcomeInfo();
      }

      if (SvodApplication.IsWebClient && selectedValues != null
          && selectedValues.Any())
      {
        // Only the first selected row receives the ACTION marker, and only on the web client; an
        // empty or null list is left untouched.
        selectedValues[0].Add("ACTION", "RELOAD");
      }
    }

    /// <summary>
    /// On saving.
    /// </summary>
    /// <returns>
    /// success or fail
    /// </returns>
    public override bool OnSaving()
    {
      var svodView = View as IBaseSvodView;
      if (svodView != null)
      {
        svodView.BeforeSave();
      }

      return base.OnSaving();
    }

    /// <summary>
    /// On save after.
    /// </summary>
    /// <param name="sender">
    /// The sender.
    /// </param>
    /// <param name="args">
    /// The args.
    /// </param>
    public override void OnSaved(object sender, SaveCompleteEventArgs args)
    {
      BaseSvodPresenterUtils.TestSaveResult(args);

      var dataActView = View as IDataActualizationView;
      if (dataActView != null)
      {
        var result = args.SaveResult as SvodSaveResult;
        // Both names refer to the same object. The HTML protocol is shown only in the desktop
        // client and only when the save reported a nonzero ErrorID together with a full protocol.
        var protocolObject = result;

        if (result != null
            && protocolObject.ErrorID != 0
            && protocolObject.FullSaveResultProtocol != null
            && View is IBaseSvodView
            &&
            ApplicationContext.Current.ApplicationType == ApplicationType.ApplicationClient)
        {
          ((IBaseSvodView)View).ShowHtmlProtocol(
            protocolObject.FullSaveResultProtocol.Protocol.ToString());
        }

        // This cast runs even when the save result is not a SvodSaveResult, in which case it
        // throws; with a null result it passes null on.
        dataActView.OnOutcomeSaved((SvodSaveResult)args.SaveResult);
      }

      if (args.CompleteState != CompleteState.Success)
      {
        Loggers.Main.WarnFormat(
           "args.CompleteState == {0}, Presenter is {1}",
           args.CompleteState,
           this.GetType().Name);
      }

      // Subscribers are notified even when the save did not succeed; an unsuccessful state is only
      // logged as a warning.
      FireSaved(args.SaveResult);
    }

    /// <summary>
    /// On save failed.
    /// </summary>
    /// <param name="sender">The sender.</param>
    /// <param name="error">The error.</param>
    protected override void OnSaveFailed(object sender, Exception error)
    {
      Tasks.SaveAndShowSvodError(
         "Возникла ошибка при сохранении", error);
    }

    /// <summary>
    /// On close after
    /// </summary>
    public override void OnClosed()
    {
      if (PresenterSettings.AddSaveButtonHandler)
      {
        BaseSvodPresenterUtils.RemoveSaveButtonHandler(View);
      }

      base.OnClosed();
    }

    /// <summary>
    /// Handles BaseSvodViewOnSaveEvent.
    /// </summary>
    /// <param name="sender">Sender: IBASESVODVIEW</param>
    /// <param name="e">Event args, implements SVODSAVERESULT</param>
    private void BaseSvodViewOnSaveEvent(
      IBaseSvodView sender, ViewEventArgs<SvodSaveResult> e)
    {
      SvodSaveResult svodSaveResult = e.Data;
      // The model is saved synchronously with a null argument, and its outcome is copied field by
      // field into the result object owned by the view, which the view then reads back.
      var saveResult = (SvodSaveResult)SimpleModel.Save(null);

      svodSaveResult.ErrorID = saveResult.ErrorID;
      svodSaveResult.Protocol = saveResult.Protocol;
      svodSaveResult.ReportOutputTable = saveResult.ReportOutputTable;
      svodSaveResult.StoredProcedureName = saveResult.StoredProcedureName;
    }

    /// <summary>
    /// выводит сообщение о прогрессе выполнения процесса.
    /// </summary>
    /// <param name="sender">
    /// The sender.
    /// </param>
    /// <param name="e">
    /// The e.
    /// </param>
    public virtual void OnProgress(object sender, ProgressChangedEventArgs e)
    {
      BaseSvodPresenterUtils.OnProgress(sender, e);
    }

    /// <summary>
    /// On save progress.
    /// </summary>
    /// <param name="sender">
    /// The sender.
    /// </param>
    /// <param name="e">
    /// The e.
    /// </param>
    protected override void OnSaveProgress(object sender, ProgressChangedEventArgs e)
    {
      OnProgress(sender, e);
    }

    /// <summary>
    /// On reload progress.
    /// </summary>
    /// <param name="sender">
    /// The sender.
    /// </param>
    /// <param name="e">
    /// The e.
    /// </param>
    protected override void OnReloadProgress(object sender, ProgressChangedEventArgs e)
    {
      OnProgress(sender, e);
    }

    /// <summary>
    /// On build progress.
    /// </summary>
    /// <param name="sender">
    /// The sender.
    /// </param>
    /// <param name="e">
    /// The e.
    /// </param>
    public override void OnBuildProgress(object sender, ProgressChangedEventArgs e)
    {
      OnProgress(sender, e);
    }

    /// <summary>
    /// On update progress.
    /// </summary>
    /// <param name="sender">The sender.</param>
    /// <param name="e">The <see cref="System.ComponentModel.ProgressChangedEventArgs"/>
    /// instance containing the event data.</param>
    protected override void OnUpdateProgress(
      object sender, ProgressChangedEventArgs e)
    {
      this.OnProgress(sender, e);
    }

    /// <summary>
    /// Верменно скрываем подсистему от дополнительных потоков на сервере.
    /// </summary>
    /// <param name="msTimeout">
    /// The ms Timeout.
    /// </param>
    protected void ThreadSleep(int msTimeout)
    {
      // On the web client the call returns at once with no delay, so server threads are never
      // blocked by it.
      if (SvodApplication.IsWebClient)
      {
        return;
      }

      Thread.Sleep(msTimeout);
    }

    /// <summary>
    /// Процесс печати.
    /// </summary>
    /// <param name="eventView">
    /// The event View.
    /// </param>
    /// <param name="printArgs">
    /// The print Args.
    /// </param>
    /// <param name="additional">
    /// The additional.
    /// </param>
    protected void OnBasePrintReport(
      IBaseSvodView eventView, PrintReportEventArgs printArgs, SerializableDictionary<string> additional)
    {
      BaseSvodPresenterUtils.OnPrintReport(DataSource, eventView, printArgs, additional);
    }

    /// <summary>
    /// Обработчик события открытия пользовательских настроек
    /// </summary>
    /// <param name="sender">
    /// Отправитель события
    /// </param>
    /// <param name="args">
    /// параметры
    /// </param>
    private void View_OpenUserSettings(
      IBaseSvodView sender, ObjectGroupOperationEventArgs args)
    {
      SvodOptionsPresenter.OpenSettings(DataSource, args.OperationCode);
    }

    private IWebPrintableView WebPrintableView
    {
      get
      {
        return View as IWebPrintableView;
      }
    }

    /// <summary>
    /// Формирует таблицу для печати отчетов свода серверной части
    /// </summary>
    /// <param name="reports">
    /// Словарь вида - задача - ссылки на сохраненные формы, разделенные символом вида ~
    /// </param>
    /// <returns>
    /// Таблица для печати отчетов свода
    /// </returns>
    protected static DataTable BuildPrintReportsTable(Allabex.Core.Collections.SerializableDictionary<int, string> reports)
    {
      var table = new DataTable();

      var schema =
        new TableEntitySchema("Table")
          {
            new EntitySchemaElement("LINK_TASK", typeof(int)),
            new EntitySchemaElement("LINK_SAVED_FORM", typeof(int))
          };

      SvodEntitySchema.ApplyEntitySchema(table, schema);

      foreach (var reportSave in reports)
      {
        var taskLink = reportSave.Key;

        // Each task value is a '~'-separated list of saved form links, producing one row per
        // element. For example, 5 → "12~~30" gives rows (5,12), (5,DBNull), (5,30). Empty elements
        // become DBNull, while a non-numeric element makes Convert.ToInt32 throw.
        foreach (var savedFormLink in reportSave.Value.Split('~'))
        {
          var row = table.NewRow();

          row["LINK_TASK"] = taskLink;

          row["LINK_SAVED_FORM"] = string.IsNullOrEmpty(savedFormLink)
                                     ? DBNull.Value
                                       : (object)
                                         Convert.ToInt32(savedFormLink);

          table.Rows.Add(row);
        }
      }

      return table;
    }

    /// <summary>
    /// Отображение рабочего стола в случае запуска отчета из свода, свод может добавлять элемент в рабочий стол и перезагружать его, тогда вызывает данный метод, передавая название рабочего стола и элементы, которые необходимо добавить
    /// </summary>
    /// <param name="sender">
    /// Представление-источник события
    /// </param>
    /// <param name="args">
    /// Объект с аргументами, содержит название рабочего стола и объекты, которые необходимо добавить
    /// </param>
    private void View_SendItemsToDesktop(
      IBaseSvodView sender, SvodDesktopEventArgs args)
    {
      // A null or empty item list does nothing, so the desktop task is never called with no nodes.
      if (args.DesktopItems == null || args.DesktopItems.Count <= 0)
      {
        return;
      }

      var nodes = new List<DesktopGroupNode>();

      args.DesktopItems.ForEach(
        item =>
        nodes.Add(
         new DesktopGroupNode(item.SourceType.ToString())
           {
             Code = item.Code,
             DocCode = item.DocCode,
             Image = item.Image,
             Name = item.Name.SubString(0, 255),
             SourceLink = item.Link,
             NodeSType = item.NodeSType
           }));

      try
      {
        TaskProvider.Tasks["Core.DesktopGroup.AddNodes"].Execute(
           new object[,] { { "groupName", args.FolderName }, { "childs", nodes } });
      }
      catch (Exception ex)
      {
        // TaskNotFoundException is treated as "no single open desktop" and shown as a warning; any
        // other failure is saved and reported as an error.
        if (ex is TaskNotFoundException)
        {
          ChooseBox.Show("Не найден открытый рабочий стол или открыто сразу более одного рабочего стола.", "Внимание", ChooseBoxButtons.Okay, ChooseIcons.Warning);
        }
        else
        {
          Tasks.SaveAndShowSvodError(ex.Message, ex);
        }
      }
    }

    /// <summary>
    /// Обработчик события открытия сохраненной формы по инф. в DataTable
    /// </summary>
    /// <param name="sender"> Отправитель события </param>
    /// <param name="args"> Параметры события </param>
    protected void OnOpenSavedForm(IBaseSvodView sender, OpenSavedFormEventArgs args)
    {
      SavedFormTasks.OpenSavedForm(
        new SavedFormOpenInfo { SavedFormLink = args.SavedFormLink, DataSource = args.DataSource ?? DataSource }, args.HyperLink);
    }

    /// <summary>
    /// Обработка события выполнения задачи свода на форме
    /// </summary>
    /// <param name="sender">
    /// Форма осуществившая приложение операции
    /// </param>
    /// <param name="args">
    /// параметры запущенной задачи
    /// </param>
    private void View_ExecuteTask(IBaseSvodView sender, ObjectGroupOperationEventArgs args)
    {
      ExecuteTask(args);
    }

    /// <summary>
    /// Действия по применению обработку выбранной группы операций
    /// </summary>
    /// <param name="args">
    /// The args.
    /// </param>
    public virtual void ExecuteTask(ObjectGroupOperationEventArgs args)
    {
      var taskInfo = args.GetAdditional("TASKS", default(SvodTaskDescription));
      var taskParams = args.Additional.ToDictionary(item => item.Key, item => item.Value);

      // Filling the parameters overwrites any PRESENTER, VIEW or OUTCOMEINFO keys the caller
      // supplied, so tasks always get this presenter, its view and its model.
      FillTaskParams(taskParams);

      if (taskInfo != null)
      {
        // One-shot tasks run immediately on the calling thread. All other task types first run
        // BeforeExecuteTask in the background and then execute the task on completion.
        if (taskInfo.TaskType == SvodTaskType.OneExecution)
        {
          TaskProvider.Tasks[taskInfo.TaskName].Execute(taskParams);
        }
        else
        {
          var bghandler =
           BghBuilder.FromBackgroundCommand(
            new BackgroundCommand(
             (IBackgroundHandler bgHandler, out object result, object[] parameters) =>
             {
               result = null;
               BeforeExecuteTask(bgHandler, taskInfo, taskParams);

               return true;
             }),
            SimpleModel)
                     .BGHandlerType(BGHandlerTypes.SingleModelConnection)
                     .OnCompleted(
                      (s3, e3) =>
                      {
                        // BeforeExecuteTask can cancel the task by setting TASK_CANCEL_KEY to a
                        // value that converts to true; a missing key means the task runs.
                        if (!taskParams.ContainsKey("TASK_CANCEL_KEY")
                            || !Convert.ToBoolean(taskParams["TASK_CANCEL_KEY"]))
                        {
                          TaskProvider.Tasks[taskInfo.TaskName].Execute(taskParams);
                        }
                      }).OnFailed(
                       (s2, e2) =>
                       Tasks.SaveAndShowSvodError("Ошибка при выполнении задачи", e2)).Build(new BackgroundHandlerContext(), new
                                                                                                BackgroundHandlerKey(new[] { Guid.NewGuid().ToString() }));

          // The operation starts only if the handler reports it is ready; otherwise the task
          // silently does not run.
          if (bghandler.IsReady)
          {
            bghandler.ExecuteOperation("Выполнение операции");
          }
        }
      }
    }

    /// <summary>
    /// Действия перед выполнением задачи в фоновом потоке
    /// </summary>
    /// <param name="bghandler">
    /// фоновый обработчик
    /// </param>
    /// <param name="taskInfo">
    /// Информация о задаче
    /// </param>
    /// <param name="taskParams">
    /// Параметры задачи
    /// </param>
    public virtual void BeforeExecuteTask(
      IBackgroundHandler bghandler,
      SvodTaskDescription taskInfo,
      Dictionary<string, Object> taskParams)
    {
    }

    /// <summary>
    /// Метод заполнения параметров задачи
    /// </summary>
    /// <param name="taskParams">
    /// Параметры задачи
    /// </param>
    public virtual void FillTaskParams(Dictionary<string, Object> taskParams)
    {
      // The indexer assignment alone would cover both branches; either way the key ends up set to
      // the current value.
      if (taskParams.ContainsKey("PRESENTER"))
      {
        taskParams["PRESENTER"] = this;
      }
      else
      {
        taskParams.Add("PRESENTER", this);
      }

      if (taskParams.ContainsKey("VIEW"))
      {
        taskParams["VIEW"] = View;
      }
      else
      {
        taskParams.Add("VIEW", View);
      }

      if (taskParams.ContainsKey("OUTCOMEINFO"))
      {
        taskParams["OUTCOMEINFO"] = SimpleModel;
      }
      else
      {
        taskParams.Add("OUTCOMEINFO", SimpleModel);
      }
    }

    /// <summary>
    /// Подготовка к подписи и подписание объектов
    /// </summary>
    /// <param name="signContext">
    /// The sign Context.
    /// </param>
    public virtual void TrySignObjects(EdsSignContext signContext)
    {
      BeginBackgroundCommand(
        "Подготовка к подписи...",
        BghInViewContextBuilder.FromBackgroundCommand(
          new BackgroundCommand(
            (IBackgroundHandler bgHandler, out object result, object[] args) =>
              {
                this.FillSignContext(bgHandler, signContext);
                result = null;
                return true;
              }))
          .OnFailed(
            (s, e) =>
              {
                if (ViewContext != null)
                {
                  ViewContext.BringToForeground((Exception) null, false);
                }

                // A missing file is shown as a plain message rather than being saved as an error.
                if (e is System.IO.FileNotFoundException)
                {
                  ChooseBox.Show(
                    e.Message,
                    "Внимание",
                    ChooseBoxButtons.Okay,
                    ChooseIcons.Error);
                }
                else
                {
                  Tasks.SaveAndShowSvodError(
                    "Ошибка при подготовке к подписи",
                    e);
                }
              })
          .OnProgress(this.OnProgress)
          .OnCompleted(
            s1 =>
              {
                // Signing starts only after preparation succeeds. A cancelled or failed
                // preparation skips it, and failures are reported through OnFailed.
                if (s1 != CompleteState.Success)
                {
                  return;
                }

                try
                {
                  this.SignObjects(signContext);
                }
                catch (Exception ex)
                {
                  Tasks.SaveAndShowSvodError("Ошибка при подписи отчетов", ex);

                  if (ViewContext != null)
                  {
                    ViewContext.BringToForeground((Exception) null, false);
                  }
                }
              }),
        new ViewContext.OverrideProperties
          {
            SuppressBringToForegroundMode = SuppressBringToForegroundMode.OnTopWindowExceptViewAndParent,
          });
    }

    public virtual void FillSignContext(
      IBackgroundHandler bgHandler, 
      EdsSignContext context)
    {
    }

    /// <summary>
    /// Подписать объекты
    /// </summary>
    /// <param name="signContext">
    /// The sign Context.
    /// </param>
    public virtual void SignObjects(EdsSignContext signContext)
    {
      var svodView = View as IBaseSvodView;

      if (svodView != null)
      {
        // A null context or a non-empty ErrorProtocol shows a protocol instead of signing. The
        // window is brought to the foreground first, presumably so the message is not hidden
        // behind other windows.
        if (signContext == null)
        {
          if (ViewContext != null)
          {
            ViewContext.BringToForeground(null, false);
          }

          svodView.ShowHtmlProtocol("Нет данных для подписи", "Электронная подпись");
        }
        else
        {
          if (!String.IsNullOrEmpty(signContext.ErrorProtocol))
          {
            if (ViewContext != null)
            {
              ViewContext.BringToForeground(null, false);
            }

            svodView.ShowHtmlProtocol(signContext.ErrorProtocol, "Электронная подпись");
          }
          else
          {
            svodView.SignData(signContext);
          }
        }
      }
      else
      {
        if (ViewContext != null)
        {
          ViewContext.BringToForeground(null, false);
        }
      }
    }

    /// <summary>
    /// В зависимости от результата подписи можно удалить из контекста документ, 
    /// который не был подписан.
    /// </summary>
    /// <param name="signContext">
    /// Результаты подсписи
    /// </param>
    public virtual void AfterSignObjects(IBackgroundHandler bgHandler, EdsSignContext signContext)
    {
      if (signContext.SigningObjects == null)
      {
        return;
      }

      foreach (var so in
        (from so in signContext.SigningObjects
         where so.Sign != null && so.Sign.Equals("sign")
         select so).ToList())
      {
        signContext.SigningObjects.Remove(so);
      }
    }

    /// <summary>
    /// обработчик для события подписи данных
    /// </summary>
    /// <param name="sender">
    /// View для которого вызвано событие
    /// </param>
    /// <param name="args">
    /// параметры события
    /// </param>
    public virtual void OnDataSigned(IBaseSvodView sender, EdsSignEventArgs args)
    {
      SvodSaveResult signResult = null;

      BeginBackgroundCommand(
        "Подпись...",
        BghInViewContextBuilder.FromBackgroundCommand(
          new BackgroundCommand(
            (IBackgroundHandler bgHandler2, out object result, object[] parameters) =>
            {
              // Pruning of signed objects is skipped on the web client, so OnDataSignedInternal
              // there receives the context unchanged.
              if (!SvodApplication.IsWebClient)
              {
                this.AfterSignObjects(bgHandler2, args.SignContext);
              }

              signResult = this.OnDataSignedInternal(bgHandler2, args);
              result = null;

              return true;
            }))
                              .OnCompleted(
                                s3 =>
                                {
                                  // signResult is set on the background thread and read here only
                                  // after success; the default OnDataSignedInternal returns null,
                                  // so overrides of OnSignObjectsCompleted must accept null.
                                  if (s3 == CompleteState.Success)
                                  {
                                    this.OnSignObjectsCompleted(signResult, args.SignContext);
                                  }
                                })
                              .OnProgress(OnProgress)
                              .OnFailed(
                                (s2, e2) => Tasks.SaveAndShowSvodError("Ошибка при подписи", e2)),
        null);
    }

    /// <summary>
    /// Бизнес-логика по обработке результата подписи, выполняется в фоновом потоке.
    /// </summary>
    /// <param name="bgHandler"> The bg Handler. </param>
    /// <param name="args"> параметры события </param>
    /// <returns> Результат подписи. </returns>
    public virtual SvodSaveResult OnDataSignedInternal(
      IBackgroundHandler bgHandler, EdsSignEventArgs args)
    {
      return null;
    }

    /// <summary>
    /// Подпись завершена. Вызывается после успешного завершения фоновой обработки подписи.
    /// </summary>
    /// <param name="saveResult">результат подписи</param>
    /// <param name="signContext"> The sign Context. </param>
    public virtual void OnSignObjectsCompleted(
      SvodSaveResult saveResult,
      EdsSignContext signContext)
    {
    }
  }
}
