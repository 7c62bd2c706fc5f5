/*
 * Base presenter for Svod screens, built on the asynchronous presenter, that adds shared behaviour
 * depending on which view interfaces the view implements (IBaseSvodView, IActivateSaveButton,
 * IUpdateView, IDataActualizationView); a view lacking one simply skips that step. View events
 * subscribed here route to handlers that open the options or monitor screen, send items to a
 * desktop, run tasks, save, and react to signing. Lifecycle overrides record and show build,
 * update and save errors, send all progress reports to one OnProgress, and attach save-button
 * handlers after open and reload and remove them on close. Task execution and signing are split
 * into virtual steps, mostly empty here, that subclasses fill in and that run in a fixed order:
 * prepare inside the view context, then execute. Many branches also depend on AppEnvironment
 * telling web from desktop.
 */
using Allabex.Core;
using Allabex.Core.Collections;
using Allabex.Core.Data;
using Allabex.Core.DomainControllers.Abstract.Multithreading;
using Allabex.Core.DomainControllers.Abstract.Presenters;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.DomainObjects.Abstract;
using Allabex.Core.DomainObjects.Desktop;
using Allabex.Core.Exceptions;
using Allabex.Core.Logging;
using Allabex.Core.Multithreading;
using Allabex.Core.Tasks;
using Allabex.Core.Utils;
using Allabex.Core.Views.Abstract.Frame;
using Allabex.Core.Views.Abstract.ViewContext;
using Allabex.Core.Views.Events;
using Allabex.Core.Views.Multithreading;
using Allabex.Core.Views.UI.Abstract;
using Allabex.Core.Views.ViewStates;
using Allabex.Svod.DomainModels.Abstract;
using Allabex.Svod.DomainModels.Options;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Dictionary.SystemDictions;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Options;
using Allabex.Svod.DomainPresenters.Presenters.Admin;
using Allabex.Svod.DomainPresenters.Presenters.Options;
using Allabex.Svod.Utils;
using Allabex.Svod.Utils.Enums;
using Allabex.Svod.Utils.Structures;
using Allabex.Svod.Utils.Structures.Dictionary;
using Allabex.Svod.Utils.Structures.EDS;
using Allabex.Svod.Utils.Utils;
using Allabex.Svod.Views;
using Allabex.Svod.Views.UI.Abstract;
using Allabex.Svod.Views.UI.Dictionary.Abstract;
using Allabex.Svod.Views.ViewStates;
using Allabex.Utilities;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Timers;
using ExceptionUtils = Allabex.Svod.Utils.Utils.ExceptionUtils;
using StringHelper = Allabex.Utilities.StringHelper;

namespace Allabex.Svod.DomainPresenters.Presenters
{
    public abstract partial class BaseSvodPresenter<TViewInterface, TModel, TDeps> : BaseAsyncPresenter<TViewInterface, TModel, TDeps>
        where TViewInterface : IView
        where TModel : IAsyncModel
        where TDeps : SvodPresenterDeps<TViewInterface, TModel>
    {
        /// <summary>
        /// All services used here are read through Deps on each access by expression-bodied
        /// properties, so nothing is cached in this class.
        /// </summary>
        protected BaseSvodPresenter(TDeps deps) :
            base(deps)
        {

        }

        #region Свойства

        /// <summary>
        /// Промежуточный класс загрузки моделей
        /// </summary>
        protected LoadDataProxy LoadDataProxy => Deps.LoadDataProxy;

        /// <summary>
        /// Загрузчик настроек
        /// </summary>
        protected OptionsLoader OptionsLoader => Deps.OptionsLoader;

        /// <summary>
        /// Провайдер задач
        /// </summary>
        protected TaskProvider TaskProvider => Deps.TaskProvider;

        /// <summary>
        /// Доступ к текущему пользователю
        /// </summary>
        protected ISvodUserAccessor SvodUserAccessor => Deps.SvodUserAccessor;

        /// <summary>
        /// Окружение приложения
        /// </summary>
        protected IAppEnvironment AppEnvironment => Deps.AppEnvironment;

        /// <summary>
        /// Параметры презентера
        /// </summary>
        public virtual SvodPresenterSettings PresenterSettings => new SvodPresenterSettings()
        {
            AddSaveButtonHandler = true
        };

        #endregion

        #region Подписка на события представлений
        protected override void SubscribeToViewEvents()
        {
            // Base subscriptions go first here, and the base unsubscribe runs last in
            // UnsubscribeFromViewEvents, so the two methods mirror each other.
            base.SubscribeToViewEvents();
            // Only views implementing IBaseSvodView raise these events; other views get just the
            // base subscriptions.
            if (View is IBaseSvodView baseView)
            {
                baseView.OpenUserSettingsAsync += View_OpenUserSettingsAsync;
                baseView.OpenSvodMonitorAsync += View_OpenSvodMonitorAsync;
                baseView.SendItemsToDesktopAsync += View_SendItemsToDesktopAsync;
                baseView.DataSignedAsync += OnDataSignedAsync;
                baseView.SaveEventAsync += BaseSvodViewOnSaveEventAsync;

                baseView.ExecuteTaskAsync += View_ExecuteTaskAsync;
            }
        }


        protected override void UnsubscribeFromViewEvents()
        {
            // Every handler added in SubscribeToViewEvents is removed here under the same type
            // test; an added handler without a matching removal would keep the view holding a
            // reference to this presenter.
            if (View is IBaseSvodView baseView)
            {
                baseView.OpenUserSettingsAsync -= View_OpenUserSettingsAsync;
                baseView.OpenSvodMonitorAsync -= View_OpenSvodMonitorAsync;
                baseView.SendItemsToDesktopAsync -= View_SendItemsToDesktopAsync;
                baseView.DataSignedAsync -= OnDataSignedAsync;
                baseView.SaveEventAsync -= BaseSvodViewOnSaveEventAsync;

                baseView.ExecuteTaskAsync -= View_ExecuteTaskAsync;
            }
            base.UnsubscribeFromViewEvents();
        }
        #endregion

        #region Переопределение обработчиков событий представлений

        public override async Task OnOpened(IViewState viewState, CancellationToken cancellationToken = default(CancellationToken))
        {
            // The base open completes before the save-button handlers are attached.
            await base.OnOpened(viewState, cancellationToken);


            // PresenterSettings builds a new object on every read with AddSaveButtonHandler true,
            // so a subclass turns this off only by overriding the property.
            if (PresenterSettings.AddSaveButtonHandler && View is IActivateSaveButton saveButtonPresenter)
            {
                saveButtonPresenter.AttachSaveButtonHandlers();
            }
        }

        protected override async Task OnBuildFailedAsync(object sender, Exception error)
        {
            // A WebException2 with status 499 whose message contains "internal cancellation" is
            // only recorded with SaveError; any other build error is recorded and also shown to
            // the user.
            if (error is WebException2 errorWe && errorWe.StatusCode == (System.Net.HttpStatusCode)499 && errorWe.Message.Contains("internal cancellation"))
            {
                ExceptionUtils.SaveError(DataSource, "Возникла ошибка при построении", error);
            }
            else
            {
                ExceptionUtils.SaveAndShowError(DataSource, "Возникла ошибка при построении", error);
            }
            // Both branches above are synchronous; this await only completes the async method.
            await Task.CompletedTask;
        }

        protected override Task<bool> OnReloadingAsync()
        {
            // BeforeStartReload lets the view prepare before the base reload check runs; the base
            // bool result is returned unchanged.
            if (View is IBaseSvodView svodView)
            {
                svodView.BeforeStartReload();
            }
            return base.OnReloadingAsync();
        }

        /// <summary>
        /// Обработчик для View.OnReloaded
        /// </summary>
        public override async Task OnReloaded(CompleteState completeState, IViewState viewState, CancellationToken cancellationToken = default(CancellationToken))
        {
            // In a web application the base OnReloaded is skipped entirely; on desktop it runs
            // before the handlers are attached.
            if (!AppEnvironment.IsWebApplication)
            {
                await base.OnReloaded(completeState, viewState, cancellationToken);
            }

            // The same attachment as in OnOpened is repeated after each reload, in both
            // environments.
            if (PresenterSettings.AddSaveButtonHandler && View is IActivateSaveButton saveButtonPresenter)
            {
                saveButtonPresenter.AttachSaveButtonHandlers();
            }
        }

        public override Task OnUpdated(CompleteState completeState, IViewState viewState, IUpdateResult updateResult, CancellationToken cancellationToken = default(CancellationToken))
        {
            // The base OnUpdated is not called; the view is told to finish its update only on
            // CompleteState.Complete, and any other state returns without touching the view.
            if (completeState == CompleteState.Complete && View is IUpdateView updateView)
            {
                updateView.CompleteUpdate();
            }

            return Task.CompletedTask;
        }

        protected override void OnUpdateFailed(object sender, Exception error)
        {
            // Update errors are always recorded and shown, without the filtering done in
            // OnBuildFailedAsync.
            ExceptionUtils.SaveAndShowError(DataSource, "Возникла ошибка при обновлении", error);
        }

        /// <summary>
        /// Lets the view refresh its outcome info, then in web mode only tags the first entry of
        /// selectedValues with ACTION = RELOAD; a null or empty list is left alone, and on desktop
        /// the list is never changed.
        /// </summary>
        protected async Task OnReloadOutcomeInfoAsync(DictionaryList selectedValues, CancellationToken cancellationToken)
        {
            if (View is IBaseSvodView svodView)
            {
                await svodView.OnReloadOutcomeInfoAsync(cancellationToken);
            }

            if (AppEnvironment.IsWebApplication && (selectedValues != null && selectedValues.Count > 0))
            {
                selectedValues[0].Add("ACTION", "RELOAD");
            }
        }

        /// <summary>
        /// BeforeSave runs on IBaseSvodView views before the base saving check, whose bool result
        /// is passed through.
        /// </summary>
        protected override Task<bool> OnSavingAsync()
        {
            if (View is IBaseSvodView svodView)
            {
                svodView.BeforeSave();
            }
            return base.OnSavingAsync();
        }

        /// <summary>
        /// Reports a print failure carried in a SvodSaveResult only when ErrorID is negative, the
        /// report output table is null or has no rows, and PrintErrorMessage is not empty. For
        /// example ErrorID = -1 with an empty table and a message logs the message; ErrorID = 0, or
        /// a table with rows, does nothing. On desktop the message is also saved, but not shown.
        /// </summary>
        public void TestSaveResult(ISaveResult result)
        {
            if (result is SvodSaveResult svodSaveResult
                && svodSaveResult.ErrorID < 0
                && (svodSaveResult.ReportOutputTable == null || svodSaveResult.ReportOutputTable.Rows.Count == 0)
                && !string.IsNullOrEmpty(svodSaveResult.PrintErrorMessage))
            {
                Loggers.Main.Error(svodSaveResult.PrintErrorMessage, null);

                if (AppEnvironment.IsDesktopApplication)
                {
                    ExceptionUtils.SaveError(DataSource, svodSaveResult.PrintErrorMessage, new Exception(svodSaveResult.PrintErrorMessage));
                }
            }
        }

        protected override async Task OnSavedAsync(CompleteState completeState, IViewState viewState, ISaveResult saveResult, CancellationToken cancellationToken = default(CancellationToken))
        {
            // The print check runs for every save result, before any view-specific handling.
            TestSaveResult(saveResult);
            if (View is IDataActualizationView actualizationView)
            {
                // The HTML protocol is shown only on desktop, for any non-zero ErrorID (negative
                // or positive) with a protocol present, and only when the view is also an
                // IBaseSvodView.
                if (saveResult is SvodSaveResult svodSaveResult
                    && svodSaveResult.ErrorID != 0
                    && svodSaveResult.FullSaveResultProtocol != null
                    && View is IBaseSvodView baseView
                    && AppEnvironment.IsDesktopApplication)
                {
                    baseView.ShowHtmlProtocol(svodSaveResult.FullSaveResultProtocol.Protocol);
                }

                // For an IDataActualizationView the result is cast to SvodSaveResult and handed to
                // the view after the protocol step.
                await actualizationView.OnOutcomeSavedAsync((SvodSaveResult)saveResult, cancellationToken);
            }
            // A state other than Complete is only logged as a warning; FireSaved below still runs
            // with the same result.
            if (completeState != CompleteState.Complete)
            {
                Loggers.Main.WarnFormat("args.CompleteState == {0}, Presenter is {1}", completeState, GetType().Name);
            }
            //инициируем событие сохранения отчётного объекта
            FireSaved(saveResult);
        }

        protected override void OnSaveFailed(Exception error)
        {
            // Save errors are recorded and shown under a fixed caption.
            ExceptionUtils.SaveAndShowError(DataSource, "Возникла ошибка при сохранении", error);
        }

        protected override Task OnClosed(CancellationToken cancellationToken)
        {
            // Removes the handlers attached in OnOpened and OnReloaded, under the same setting and
            // type check, before the base close runs.
            if (PresenterSettings.AddSaveButtonHandler && View is IActivateSaveButton saveButtonPresenter)
            {
                saveButtonPresenter.RemoveSaveButtonHandlers();
            }

            return base.OnClosed(cancellationToken);
        }

        /// <summary>
        /// Handles a save requested by the view: it saves through the model with a null argument
        /// and copies ErrorID, Protocol, ReportOutputTable and StoredProcedureName into the
        /// SvodSaveResult carried by the event, so the view reads the outcome from the object it
        /// passed in. Other fields of the model's result are not copied.
        /// </summary>
        private async Task BaseSvodViewOnSaveEventAsync(IBaseSvodView sender, ViewEventArgs<SvodSaveResult> e, CancellationToken token)
        {
            SvodSaveResult saveResult = e.Data;

            //выполняем сохранение
            SvodSaveResult res = (SvodSaveResult)await Model.SaveAsync(null, token);
            saveResult.ErrorID = res.ErrorID;
            saveResult.Protocol = res.Protocol;
            saveResult.ReportOutputTable = res.ReportOutputTable;
            saveResult.StoredProcedureName = res.StoredProcedureName;
        }

        /// <summary>
        /// Обработчик хода выполнения
        /// </summary>
        /// <param name="viewContext">контекст представления</param>
        /// <param name="percent">процент выполнения</param>
        /// <param name="state">сообщение о ходе выполнения</param>
        public virtual void OnProgress(ViewContext viewContext, int? percent, object state)
        {
            //отображаем сообщение о ходе выполнения на экран через контекст view

            if (viewContext != null)
            {
                // The progress state is shown as the context text; with a null context, as passed
                // by the ProgressChangedEventArgs overload, nothing is displayed.
                viewContext.Text = state.ToString();
            }
        }

        /// <summary>
        /// Старый обработчик прогресса, используемый Model, но не реализованный в SvodModel
        /// </summary>
        public virtual void OnProgress(object sender, ProgressChangedEventArgs e)
        {
            // Passes a null view context, so reports arriving through this overload reach
            // OnProgress but are not displayed by the base implementation.
            OnProgress(null, e.ProgressPercentage, e.UserState);
        }

        /// <summary>
        /// Save, reload, build and update progress all go through the single virtual OnProgress, so
        /// overriding it changes the display for all four.
        /// </summary>
        protected override void OnSaveProgress(ViewContext viewContext, int percent, object state)
        {
            OnProgress(viewContext, percent, state);
        }
        protected override void OnReloadProgress(ViewContext viewContext, int percent, object state)
        {
            OnProgress(viewContext, percent, state);
        }
        public override void OnBuildProgress(ViewContext viewContext, int percent, object state)
        {
            OnProgress(viewContext, percent, state);
        }
        protected override void OnUpdateProgress(ViewContext viewContext, int percent, object state)
        {
            OnProgress(viewContext, percent, state);
        }
        #endregion

        #region Методы работы с представлениями и моделями

        private async Task View_OpenUserSettingsAsync(IBaseSvodView sender, ObjectGroupOperationEventArgs args, CancellationToken token)
        {
            // The current user's UserLink identifies whose options to open; the view's operation
            // code travels in the view state.
            SvodUserInfo userInfo = await SvodUserAccessor.GetCurrentUserAsync(token);
            SvodOptionsIdentifier optionsIdentifier = new SvodOptionsIdentifier()
            {
                UserLink = userInfo.UserLink
            };
            SvodOptionsViewState viewState = new SvodOptionsViewState(args.OperationCode);
            // The options screen opens in the current frame with this presenter's DataSource.
            await Deps.SvodOptionsPresenterRunner.OpenAndBuildAsync(DataSource, null, optionsIdentifier, FrameType.CurrentFrame, null, null, viewState, token: token);
        }

        private async Task View_OpenSvodMonitorAsync(IBaseSvodView sender, ObjectGroupOperationEventArgs args, CancellationToken token)
        {
            // The monitor opens as the default tree dictionary, reusing SvodOptionsViewState to
            // carry the operation code.
            BaseDictionaryIdentifier identifier = new BaseDictionaryIdentifier(BaseDictionaryOpenMode.DefaultTreeDictionary);
            SvodOptionsViewState viewState = new SvodOptionsViewState(args.OperationCode);
            await Deps.SvodMonitorPresenterRunner.OpenAndBuildAsync(DataSource, null, identifier, FrameType.CurrentFrame, null, null, viewState, token: token);
        }

        private async Task View_SendItemsToDesktopAsync(IBaseSvodView sender, SvodDesktopEventArgs args, CancellationToken token)
        {
            //логика аналогичная выбору документов и передачи их в торговый рабочий стол
            if (args.DesktopItems != null && args.DesktopItems.Count > 0)
            {
                // Each desktop item becomes a DesktopGroupNode keyed by its source type name, with
                // codes, image, link and node type copied and the name passed through
                // StringHelper.SubString from position 0 with length 255. A null or empty item
                // list skips the whole method.
                List<DesktopGroupNode> nodes = args.DesktopItems.Select(
                    item => new DesktopGroupNode(item.SourceType.ToString())
                    {
                        Code = item.Code,
                        DocCode = item.DocCode,
                        Image = item.Image,
                        Name = StringHelper.SubString(item.Name, 0, 255),
                        SourceLink = item.Link,
                        NodeSType = item.NodeSType
                    })
                    .ToList();

                try
                {
                    // Hands the nodes and the target folder name to the desktop task.
                    await Deps.DesktopOpenTask.GetDocNameAsync(null, args.FolderName, nodes);
                }
                catch (Exception ex)
                {
                    // TaskNotFoundException gets a warning box saying no desktop, or more than
                    // one, is open; every other error is saved and shown with its own message.
                    if (ex is TaskNotFoundException)
                    {
                        await ChooseBox.ShowAsync("Не найден открытый рабочий стол или открыто сразу более одного рабочего стола.",
                            "Внимание",
                            ChooseBoxButtons.OK,
                            ChooseIcons.Warning,
                            token);
                    }
                    else
                    {
                        ExceptionUtils.SaveAndShowError(DataSource, ex.Message, ex);
                    }
                }
            }
        }

        private async Task View_ExecuteTaskAsync(IBaseSvodView sender, ObjectGroupOperationEventArgs args, CancellationToken token)
        {
            await ExecuteTaskAsync(args, token);
        }
        #endregion

        #region Задачи
        /// <summary>
        /// Reads the task description stored under "TASKS" in the operation's additional data and
        /// copies all additional entries into a new parameter dictionary, which FillTaskParams may
        /// extend. Without a description nothing runs.
        /// </summary>
        public virtual async Task ExecuteTaskAsync(ObjectGroupOperationEventArgs args, CancellationToken cancellationToken = default(CancellationToken))
        {
            SvodTaskDescription taskInfo = args.GetAdditional<SvodTaskDescription>("TASKS");

            Dictionary<string, object> taskParams = args.Additional.ToDictionary(item => item.Key, item => item.Value);

            //наследники в этом методе могут добавить что-то в taskParams
            FillTaskParams(taskParams);

            if (taskInfo != null)
            {
                // TaskDll tasks run synchronously through TaskProvider, without the preparation
                // step and outside the try, so their errors reach the caller.
                if (taskInfo.TaskType == SvodTaskType.TaskDll)
                {
                    //задачи работают в синхронном режиме, пока таск колбекает - UI блокируется, индикация выполнения не работает
                    TaskProvider.Execute(taskInfo.TaskName, taskParams);
                }
                else
                {
                    try
                    {
                        // The linked source is cancelled by the caller's token and can also be
                        // cancelled by BeforeExecuteTaskAsync, which receives the source itself.
                        using (CancellationTokenSource cts = CancellationTokenSource.CreateLinkedTokenSource(cancellationToken))
                        {
                            // Preparation runs inside the view context with a busy message and the
                            // linked source, before the task itself.
                            await TaskBuilder.FromAsync(async _ =>
                            {
                                //перед выполнением задачи обновляем параметры в рамках treewalk'инга
                                await BeforeExecuteTaskAsync(taskInfo, taskParams, cts);
                            }).WithCancellationTokenSource(cts).RunInViewContext(ViewContext, "Выполнение операции");


                            //основная причина, заставляющая использовать CancellationTokenSource здесь: после окончания BeforeExecuteTaskAsync
                            //таск всё еще может работать (например уйти в FillTaskGroups -> IDataGetter.GetSubTask(subnodes, groupCode, sampleItemCode, taskType); 
                            if (!cts.IsCancellationRequested)
                            {
                                // The task executes only if nothing cancelled during preparation.
                                // In a web application a returned Task is awaited; on desktop the
                                // returned object is not awaited.
                                object taskResponseResult = TaskProvider.Execute(taskInfo.TaskName, taskParams);
                                if (AppEnvironment.IsWebApplication && taskResponseResult is Task taskResponseResultTask)
                                {
                                    await taskResponseResultTask;
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // Any failure in preparing or executing these tasks is saved and shown
                        // instead of being rethrown.
                        ExceptionUtils.SaveAndShowError(DataSource, "Ошибка при выполнении задачи", ex);
                    }
                }
            }
        }

        /// <summary>
        /// заглушка, замещается наследниками, вызывается перед execute в ExecuteTaskAsync
        /// </summary>
        public virtual Task BeforeExecuteTaskAsync(SvodTaskDescription taskInfo, Dictionary<string, object> taskParams, CancellationTokenSource cts)
        {
            // Default preparation does nothing and leaves the parameters and cancellation source
            // untouched.
            return Task.CompletedTask;
        }



        #endregion

        #region Подпись отчетов
        /// <summary>
        /// подпись ReportBuilder-отчета, если в документе одного объекта
        /// + общий обработчик "подставить подпись - соответствующий вид документа не ищет объекты, а сразу использует дефолтный список объектов для подписи из СправОтчетов"
        /// </summary>
        public virtual async Task TrySignObjectsAsync(EdsSignContext signContext, CancellationToken cancellationToken)
        {
            // Two layers of handling: the outer catch covers preparing the sign context, the inner
            // one covers signing itself, and each brings the view context to the foreground.
            try
            {
                // FillSignContextAsync runs under the view context's busy indicator and receives
                // this method's own token, not the one the builder passes in.
                await TaskBuilder.FromAsync(async ct =>
                {
                    //перед подписью нужно подготовить необходимые параметры в рамках treewalk'инга
                    await FillSignContextAsync(signContext, cancellationToken);
                }).RunInViewContext(ViewContext, "Подготовка к подписи...");

                try
                {
                    await SignObjectsAsync(signContext, cancellationToken);
                }
                catch (Exception ex)
                {
                    ExceptionUtils.SaveAndShowError(DataSource, "Ошибка при подписи отчетов", ex);
                    ViewContext.BringToForeground();
                }
            }
            catch (Exception ex)
            {
                ViewContext.BringToForeground();
                // A missing file is shown as a plain stop message with its own text; any other
                // preparation error is saved and shown.
                if (ex is System.IO.FileNotFoundException)
                {
                    await ChooseBox.ShowAsync(ex.Message, "Внимание", ChooseBoxButtons.OK, ChooseIcons.Stop, cancellationToken);
                }
                else
                {
                    ExceptionUtils.SaveAndShowError(DataSource, "Ошибка при подготовке к подписи", ex);
                }
            }
        }

        /// <summary>
        /// заставляет подгружать дополнительные данные, необходимое для подписи отчета, сами данные складываем в поле Additional объекта подписи
        /// как именно полость будет использована - всё в руках наследника (по умолчанию - ничего не делает)
        /// </summary>
        public virtual Task FillSignContextAsync(EdsSignContext context, CancellationToken cancelationToken)
        {
            // Default preparation leaves the context unchanged.
            return Task.CompletedTask;
        }

        /// <summary>
        /// непосредственно вызывает диалог подписи (для ReportBuilder отчетов)
        /// </summary>
        public virtual async Task SignObjectsAsync(EdsSignContext signContext, CancellationToken cancellationToken = default(CancellationToken))
        {
            // With an IBaseSvodView, a null context shows a "no data" protocol, a non-empty
            // ErrorProtocol is shown instead of signing, and only otherwise is SignDataAsync
            // called. Other views are only brought to the foreground.
            if (View is IBaseSvodView svodView)
            {
                if (signContext == null)
                {
                    ViewContext.BringToForeground();
                    svodView.ShowHtmlProtocol("Нет данных для подписи", "Электронная подпись");
                    return;
                }
                if (!string.IsNullOrEmpty(signContext.ErrorProtocol))
                {
                    //бросаем контекст вперед
                    ViewContext.BringToForeground();
                    svodView.ShowHtmlProtocol(signContext.ErrorProtocol, "Электронная подпись");
                    return;
                }
                //будет открыт MapiForm
                await svodView.SignDataAsync(signContext, cancellationToken);
            }
            else
            {
                //бросаем контекст вперед
                ViewContext.BringToForeground();
            }
        }

        /// <summary>
        /// вызывается после подписи отчетов (для ReportBuilder отчетов)
        /// убирает из списка объектов подписи уже подписанные
        /// </summary>
        public virtual void AfterSignObjects(EdsSignContext signContext)
        {
            // A context without a SigningObjects list is left as is.
            if (signContext.SigningObjects == null)
            {
                return;
            }

            // Objects whose Sign equals "sign" exactly are removed; matches are copied with ToList
            // first so the list is not changed while it is being enumerated.
            foreach (IDataToSign? so in signContext.SigningObjects.Where(so => so.Sign != null && so.Sign.Equals("sign")).ToList())
            {
                signContext.SigningObjects.Remove(so);
            }
        }

        private async Task OnDataSignedAsync(IBaseSvodView sender, EdsSignEventArgs args, CancellationToken token)
        {
            try
            {
                SvodSaveResult? saveResult;
                // On web the signing objects are not pruned; on desktop AfterSignObjects removes
                // already signed objects before the internal step. Both paths run under the view
                // context with a busy message.
                if (AppEnvironment.IsWebApplication)
                {
                    saveResult = await TaskBuilder.FromAsync(async ct =>
                    {
                        return await OnDataSignedInternalAsync(args, ct);
                    }).RunInViewContext(ViewContext, "Подпись...");
                }
                else
                {
                    saveResult = await TaskBuilder.FromAsync(async ct =>
                    {
                        AfterSignObjects(args.SignContext);
                        return await OnDataSignedInternalAsync(args, ct);
                    }).RunInViewContext(ViewContext, "Подпись...");
                }

                // The result, null by default from OnDataSignedInternalAsync, is passed on
                // together with the sign context; errors from either step are saved and shown.
                await OnSignObjectsCompletedAsync(saveResult, args.SignContext, token);
            }
            catch (Exception ex)
            {
                ExceptionUtils.SaveAndShowError(DataSource, "Ошибка при подписи", ex);
            }
        }
        public virtual Task<SvodSaveResult?> OnDataSignedInternalAsync(EdsSignEventArgs args, CancellationToken cancellationToken)
        {
            // Default gives no save result, so OnSignObjectsCompletedAsync receives null unless a
            // subclass overrides this.
            return Task.FromResult<SvodSaveResult?>(null);
        }

        public virtual Task OnSignObjectsCompletedAsync(SvodSaveResult? saveResult, EdsSignContext signContext, CancellationToken cancellationToken)
        {
            return Task.CompletedTask;
        }
        #endregion

        #region Отображение информации в таймере
        /// <summary>
        /// Shows a server-side progress message for the presenter's model in its view context, on
        /// each call from a timer. It returns at once on web, and for a null presenter, without
        /// stopping the timer. If the presenter has no model or the model's EntityID is null,
        /// killTimerMethod, when given, is called with the timer instead.
        /// </summary>
        public void ShowProgressMessageByTimer(System.Timers.Timer timer, IPresenter? presenter, DataSource? dataSource, Action<System.Timers.Timer>? killTimerMethod, Guid guid)
        {
            //вывод прогресса должен выполнятьс ятолько на клиенте (в случае операций, выполняемых на клиенте с участием сервера - получаем модель только на клиенте)
            if (AppEnvironment.IsWebApplication)
            {
                return;
            }
            if (presenter == null)
            {
                return;
            }
            IBaseModel? baseModel = presenter.Model;
            if (baseModel != null && baseModel.EntityID != null)
            {
                // The message is looked up by guid in the given dataSource, falling back to the
                // model's own DataSource; it is shown only when the presenter still has both a
                // view and a view context and the message is not empty, otherwise this call shows
                // nothing and the timer keeps running.
                string progressMessage = LoadDataProxy.GetStrProgressMessage(dataSource ?? baseModel.DataSource, guid);
                IView? view = presenter.View;
                ViewContext? viewContext = presenter.ViewContext;
                if (view != null && viewContext != null && !string.IsNullOrEmpty(progressMessage))
                {
                    ViewUtils.ShowBgState(viewContext, progressMessage);
                }
            }
            else
            {
                killTimerMethod?.Invoke(timer);
            }
        }
        #endregion
    }
}
