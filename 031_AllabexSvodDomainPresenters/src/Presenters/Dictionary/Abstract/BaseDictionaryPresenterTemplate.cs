namespace Allabex.Svod.DomainPresenters.Presenters.Dictionary.Abstract
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Data;
    using System.Linq;
    using System.Timers;

    using Allabex.Core.Collections;
    using Allabex.Core.Data;
    using Allabex.Core.Data.DataSchema;
    using Allabex.Core.DomainControllers.Abstract.Events.CompleteEventArgs;
    using Allabex.Core.DomainControllers.Abstract.Multithreading;
    using Allabex.Core.DomainControllers.Abstract.Presenters;
    using Allabex.Core.DomainControllers.Abstract.SimplePresenters;
    using Allabex.Core.DomainControllers.Abstract.Select;
    using Allabex.Core.DomainObjects;
    using Allabex.Core.Multithreading;
    using static Allabex.Core.Multithreading.SynchronizationContexts;
    using Allabex.Core.Storage;
    using Allabex.Core.Utils;
    using Allabex.Core.Views.Abstract.Frame;
    using Allabex.Core.Views.Abstract.Frame.FrameInfo;
    using Allabex.Core.Views.Abstract.HostContainer.Style;
    using Allabex.Core.Views.Abstract.ViewContext;
    using Allabex.Core.Views.Events;
    using Allabex.Core.Views.Objects;
    using Allabex.Core.Views.ViewStates;
    using Allabex.Svod.DomainModels;
    using Allabex.Svod.DomainModels.Dictionary.Abstract;
    using Allabex.Svod.DomainModels.Tasks;
    using Allabex.Svod.DomainObjects.ModelIdentifiers.Dictionary;
    using Allabex.Svod.DomainObjects.ModelIdentifiers.Dictionary.SystemDictions;
    using Allabex.Svod.DomainObjects.SelectContexts;
    using Allabex.Svod.DomainPresenters.Presenters.Dictionary.UniDict;
    using Allabex.Svod.Utils;
    using Allabex.Svod.Utils.Enums;
    using Allabex.Svod.Views.UI.Abstract;
    using Allabex.Svod.Views.UI.Dictionary.Abstract;

    /// <summary>
    /// Типовой класс представления списков.
    /// </summary>
    /// <typeparam name="TViewInterface">Тип окна.</typeparam>
    /// <typeparam name="TModel">Модель списка для показа.</typeparam>
    public partial class BaseDictionaryPresenterTemplate<TViewInterface, TModel> :
       BaseSvodSimplePresenter<TViewInterface, TModel>,
        IBaseDictionaryPresenter
        where TViewInterface : IBaseDictionaryView
        where TModel : IDictionaryModel
    {
        /// <summary>
        /// Состояния окна и пресета.
        /// </summary>
        private IViewState m_openViewState;

        /// <summary>
        /// Таймер открытия списка (показывает индикатор прогресса при медленной подготовке списка).
        /// </summary>
        private Timer m_openingTimer;

        /// <summary>
        /// Список без своего загрузчика данных.
        /// </summary>
        public BaseDictionaryPresenterTemplate()
        {
        }

        /// <summary>
        /// Список со своим загрузчиком данных модели.
        /// </summary>
        /// <param name="loadDataProxy">Прокси</param>
        public BaseDictionaryPresenterTemplate(Allabex.Svod.DomainModels.Abstract.LoadDataProxy loadDataProxy)
        {
            LoadDataProxy = loadDataProxy;
        }

        /// <summary>
        /// Загрузчик данных модели, с которым создан список (null, если создан без него).
        /// </summary>
        protected Allabex.Svod.DomainModels.Abstract.LoadDataProxy LoadDataProxy { get; private set; }

        /// <summary>
        /// Через этот метод элементу интерфейса можно передать, как на выбор (в ситуациях rq_select),
        /// откроется редактируемый справочник или кастомный вариант.
        /// </summary>
        /// <param name="selectingViewArgs">Параметры выбираемого вьюха.</param>
        /// <returns>Если вернулся null, будет открыт интерфейсный вьюх с неизменными параметрами, 
        /// иначе вьюх с измененными параметрами.</returns>
        public override SelectablePresenterKey GetSelectablePresenterKey(SelectingViewEventArgs selectingViewArgs)
        {
            // The UNIDICT_SELECT relation is matched case-insensitively and takes priority over
            // the identifier type check.
            if (string.Equals(
                selectingViewArgs.RelationID, 
                "UNIDICT_SELECT",
                StringComparison.InvariantCultureIgnoreCase))
            {
                return new SelectablePresenterKey(
                    typeof(UniDictItemSelectPresenter),
                    selectingViewArgs.RelationID,
                    selectingViewArgs.OutcomeIdentifier,
                    selectingViewArgs.SelectingViewContext);
            }

            if (selectingViewArgs.OutcomeIdentifier is BaseDictionaryIdentifier)
            {
                return new SelectablePresenterKey(
                    typeof(BaseDictionaryPresenter),
                    selectingViewArgs.RelationID,
                    selectingViewArgs.OutcomeIdentifier,
                    selectingViewArgs.SelectingViewContext);
            }

            // null lets the caller open the requested view with its parameters unchanged.
            return null;
        }

        public override void SubscribeToViewEvents()
        {
            base.SubscribeToViewEvents();
            View.EditRecord += View_EditRecord;
            View.BackgroundOperation += OnBackgroundOperation;
        }

        public override void UnsubscribeFromViewEvents()
        {
            View.EditRecord -= View_EditRecord;
            View.BackgroundOperation -= OnBackgroundOperation;
            base.UnsubscribeFromViewEvents();
        }

        /// <summary>
        /// Редактирование записи.
        /// </summary>
        /// <param name="sender">Источник события.</param>
        /// <param name="args">Параметры события.</param>
        private void View_EditRecord(IBaseDictionaryView sender, EditBaseDictionaryEntityArgs args)
        {
            TryEditRecord(args);
        }

        /// <summary>
        /// Редактирование записи.
        /// </summary>
        /// <param name="args">Параметры события.</param>
        public virtual void TryEditRecord(EditBaseDictionaryEntityArgs args)
        {
        }

        /// <summary>
        /// Получение контекста открытия.
        /// </summary>
        /// <param name="title">Заголовок контекста.</param>
        /// <returns>Контекст открытия.</returns>
        public virtual FrameContext GetFrameContextForRecordEditing(string title)
        {
            // && binds tighter than ||, so the test reads "(Window-type FrameContext) or exactly
            // HostContainerContext". Because the type is compared exactly, subclasses of
            // HostContainerContext get a Child frame. In every other case the editor opens as
            // Child.
            var frameContext = ViewContext is FrameContext && ((FrameContext)ViewContext).FrameType == Allabex.Core.Views.Abstract.Frame.FrameType.Window
                               || ViewContext.GetType() == typeof(HostContainerContext) ? new FrameContext(Allabex.Core.Views.Abstract.Frame.FrameType.Window) : new FrameContext(Allabex.Core.Views.Abstract.Frame.FrameType.Child);

            // A null or empty title leaves FrameInfo unset, so the frame keeps its default
            // caption.
            if (!string.IsNullOrEmpty(title))
            {
                frameContext.FrameInfo = new FrameInfo { Text = title };
            }

            return frameContext;
        }

        private void View_Export(IBaseExportView sender, BaseSvodExportEventArgs args)
        {
            OnExport(args);
        }

        private void View_Import(IBaseImportView sender, BaseSvodImportEventArgs args)
        {
            OnImport(args);
        }

        /// <summary>
        /// Массовые операции.
        /// </summary>
        /// <param name="sender">Объект, инициировавший операцию.</param>
        /// <param name="args">Параметры вызова.</param>
        private void OnBackgroundOperation(IBaseDictionaryView sender, ObjectGroupOperationEventArgs args)
        {
            BackgroundOperation(args);
        }

        /// <summary>
        /// Массовые операции.
        /// </summary>
        /// <param name="args">Параметры вызова.</param>
        public virtual void BackgroundOperation(ObjectGroupOperationEventArgs args)
        {
            // The operation code is compared case-insensitively. Any code other than EXECUTE_TASK
            // is ignored here.
            if (string.Equals(args.OperationCode, "EXECUTE_TASK", StringComparison.InvariantCultureIgnoreCase))
            {
                ExecuteTask(args);
            }
        }
        
        /// <summary>
        /// Подготовка параметров выполнения фоновых задач.
        /// В данном случае добавляются ключи DATASOURCE и entity_time_stamp.
        /// </summary>
        /// <param name="taskParams">Параметры задачи.</param>
        public override void FillTaskParams(Dictionary<string, object> taskParams)
        {
            base.FillTaskParams(taskParams);

            // DATASOURCE is always overwritten with the model's data source, even if the base call
            // or the caller set another value.
            if (taskParams.ContainsKey("DATASOURCE"))
            {
                taskParams["DATASOURCE"] = SimpleModel.DictionaryDataSource;
            }
            else
            {
                taskParams.Add("DATASOURCE", SimpleModel.DictionaryDataSource);
            }

            // entity_time_stamp is added only when it is absent and the model has a non-empty
            // timestamp. A value already present always wins.
            if (!taskParams.ContainsKey("entity_time_stamp"))
            {
                if (SimpleModel.EntityDescription != null)
                {
                    if (!string.IsNullOrEmpty(SimpleModel.EntityDescription.TimeStamp))
                    {
                        taskParams.Add("entity_time_stamp", SimpleModel.EntityDescription.TimeStamp);
                    }
                }
            }
        }
        
        /// <summary>
        /// Создает таймер с подпиской на событие.
        /// </summary>
        /// <returns>Cоздаваемый таймер.</returns>
        public virtual Timer CreateTimer()
        {
            // System.Timers.Timer raises Elapsed on a thread-pool thread. AutoReset defaults to
            // true, so the handler repeats every 5000 ms until the timer is stopped. The timer is
            // already running when it is returned.
            var result = new Timer { Interval = 5000 };
            result.Elapsed += new ElapsedEventHandler(OnTimerElapsed);
            result.Start();
            return result;
        }

        /// <summary>
        /// Останавливает таймер и отменяет подписку на событие.
        /// </summary>
        /// <param name="timer">Таймер для уничтожения.</param>
        protected void DisposeTimer(Timer timer)
        {
            if (timer != null)
            {
                timer.Stop();
                // Removing a new delegate instance works because delegates compare equal by target
                // and method.
                timer.Elapsed -= new ElapsedEventHandler(OnTimerElapsed);
                timer.Dispose();
            }
        }

        /// <summary>
        /// Получение сообщения.
        /// </summary>
        /// <param name="messageType">Тип сообщения.</param>
        /// <param name="error">Сообщение об ошибке.</param>
        /// <returns>Сообщение.</returns>
        public override string GetBackgroundMessage(BackgroundMessageType messageType, Exception error)
        {
            // Only build and reload progress use the list title as their message. Every other
            // message type, and a missing or empty title, falls back to the base message.
            if (messageType == BackgroundMessageType.BuildProgress || messageType == BackgroundMessageType.ReloadProgress)
            {
                if (SimpleModel != null)
                {
                    if (SimpleModel.Identifier != null)
                    {
                        if (!string.IsNullOrEmpty(SimpleModel.Identifier.Title))
                        {
                            return SimpleModel.Identifier.Title;
                        }
                    }
                }
            }

            return base.GetBackgroundMessage(messageType, error);
        }

        /// <summary>
        /// Отдает настройки для открытия вьюха для справочников.
        /// </summary>
        /// <param name="viewContextID">Идентификатор состояния вьюха.</param>
        /// <param name="presenterCommandType">Тип команды презентера.</param>
        /// <returns>Настройки для открытия вьюха для справочников.</returns>
        public override ViewContext.OverrideProperties GetViewContextOverride(
            ViewContextIdentifier viewContextID, PresenterCommandType presenterCommandType)
        {
            ViewContext.OverrideProperties overrideProperties = base.GetViewContextOverride(viewContextID, presenterCommandType);

            if (presenterCommandType == PresenterCommandType.Select)
            {
                // The base may return no style, so one is created before buttons are forced
                // visible in Select mode.
                if (overrideProperties.HostContainerStyle == null)
                {
                    overrideProperties.HostContainerStyle = new HostContainerStyle();
                }

                overrideProperties.HostContainerStyle.ButtonsVisible = true;
            }

            return overrideProperties;
        }

        /// <summary>
        /// Обработка события прогресса построения справочника.
        /// </summary>
        /// <param name="sender">Вызвавший делегат объект.</param>
        /// <param name="e">Параметры события прогресса.</param>
        public override void OnBuildProgress(object sender, ProgressChangedEventArgs e)
        {
            // checkEntity is true here, so the loader message is shown only for entities loaded
            // through the local DB. The base handler runs only when no message was shown.
            if (!ShowProgressMessage(sender, e, true))
            {
                base.OnBuildProgress(sender, e);
            }
        }

        /// <summary>
        /// Обработка события прогресса перезагрузки справочника.
        /// </summary>
        /// <param name="sender">Вызвавший делегат объект.</param>
        /// <param name="e">Параметры события прогресса.</param>
        protected override void OnReloadProgress(object sender, ProgressChangedEventArgs e)
        {
            if (!ShowProgressMessage(sender, e, true))
            {
                base.OnReloadProgress(sender, e);
            }
        }

        /// <summary>
        /// Обработка события прогресса.
        /// </summary>
        /// <param name="sender">Вызвавший делегат объект.</param>
        /// <param name="e">Параметры события прогресса.</param>
        public override void OnProgress(object sender, ProgressChangedEventArgs e)
        {
            // checkEntity is false, so the loader message is shown whatever the entity description
            // says.
            if (!ShowProgressMessage(sender, e, false))
            {
                base.OnProgress(sender, e);
            }
        }
        
        /// <summary>
        /// Получение данных прогресса.
        /// </summary>
        /// <param name="sender">Вызвавший делегат объект.</param>
        /// <param name="e">Параметры события прогресса.</param>
        /// <param name="checkEntity">Признак необходимости проверки описателя сущности.</param>
        /// <returns>Данные прогресса.</returns>
        protected string TryGetProgressText(object sender, ProgressChangedEventArgs e, bool checkEntity)
        {
            if (SimpleModel != null
                && (SimpleModel.EntityDescription != null && SimpleModel.EntityDescription.LoadByLocalDb || checkEntity == false))
            {
                // Progress text comes only from the first element of an object[] UserState, and
                // only when the sender is an IBackgroundHandler.
                if (e.UserState is object[] && ((object[])e.UserState).Length > 0 && sender is IBackgroundHandler)
                {
                    var state = ((object[])e.UserState)[0] as DataLoaderProgressState<SchemableRelationalOutcome>;
                    if (state != null)
                    {
                        return state.Message;
                    }
                }
            }

            return string.Empty;
        }

        /// <summary>
        /// Показывает сообщение о ходе выполнения загрузки.
        /// </summary>
        /// <param name="sender">Вызвавший делегат объект.</param>
        /// <param name="e">Параметры события прогресса.</param>
        /// <param name="checkEntity">Признак необходимости проверки описателя сущности.</param>
        /// <returns>Признак успешного выполнения.</returns>
        private bool ShowProgressMessage(object sender, ProgressChangedEventArgs e, bool checkEntity)
        {
            string message = TryGetProgressText(sender, e, checkEntity);
            if (string.IsNullOrEmpty(message) == false)
            {
                ModelUtils.ShowBgState(sender as IBackgroundHandler, 0, message);
                return true;
            }

            return false;
        }
        
        /// <summary>
        /// Попытка выполнения кода перед построением вьюхи.
        /// </summary>
        public override void OnBuilding()
        {
            if (SimpleModel != null)
            {
                if (!SvodApplication.IsWebClient)
                {
                    // These handlers are attached before base.OnBuilding, so they are in place for
                    // anything that call starts. The web client never attaches them.
                    SimpleModel.SchemasLoaded += SimpleModel_SchemasLoaded;
                    SimpleModel.DataLoaded += SimpleModel_DataLoaded;
                    SimpleModel.DataLoading += SimpleModel_DataLoading;
                }
            }

            base.OnBuilding();
        }
        
        /// <summary>
        /// Попытка выполнения кода после построения вьюхи.
        /// </summary>
        /// <param name="sender">Источник события.</param>
        /// <param name="args">Параметры события.</param>
        public override void OnBuilt(object sender, BuildCompleteEventArgs args)
        {
            // The opening timer is stopped on build success, on build failure and on reload, so
            // the progress indicator does not outlive loading.
            DisposeTimer(m_openingTimer);

            base.OnBuilt(sender, args);
            // Grid helper events are attached only after the base has finished building. They are
            // detached in OnClosing.
            SubscribeToGridHelperEvents();
        }

        /// <summary>
        /// Обработка ошибки во время загрузки основных данных списка.
        /// </summary>
        /// <param name="sender">Источник события.</param>
        /// <param name="error">Исключение.</param>
        protected override void OnBuildFailed(object sender, Exception error)
        {
            DisposeTimer(m_openingTimer);
            base.OnBuildFailed(sender, error);
        }
        
        /// <summary>
        /// Попытка выполнения кода после открытия вьюхи.
        /// </summary>
        /// <param name="viewState">Состояние вьюхи.</param>
        public override void OnOpened(IViewState viewState)
        {
            // The opening state is kept so that a reload whose args carry no ViewState applies the
            // same selection filter again.
            m_openViewState = viewState;

            TryApplyViewStateFilter(viewState);

            base.OnOpened(viewState);
        }

        /// <summary>
        /// Попытка выполнения кода после перезагрузки списка.
        /// </summary>
        /// <param name="sender">Источник события.</param>
        /// <param name="args">Параметры события.</param>
        public override void OnReloaded(object sender, ReloadCompleteEventArgs args)
        {
            DisposeTimer(m_openingTimer);

            IViewState viewState = args.ViewState ?? m_openViewState;
            TryApplyViewStateFilter(viewState);

            base.OnReloaded(sender, args);
        }

        /// <summary>
        /// Применение фильтра из состояния выбора к модели списка.
        /// </summary>
        /// <param name="viewState">Состояние вьюхи.</param>
        private void TryApplyViewStateFilter(IViewState viewState)
        {
            var selectViewState = viewState as SelectViewState;
            // Only a SelectViewState whose FindContext tag is a BaseDictionaryViewStateTag changes
            // the model filter. Any other state, including null, is ignored.
            if (selectViewState != null
                && selectViewState.FindContext != null
                && selectViewState.FindContext.Tag is BaseDictionaryViewStateTag)
            {
                SimpleModel.TryApplyViewStateFilter((BaseDictionaryViewStateTag)selectViewState.FindContext.Tag);
            }
        }

        /// <summary>
        /// Попытка перезагрузки открытого презентера.
        /// </summary>
        /// <typeparam name="TPresenter">Тип презентера.</typeparam>
        /// <typeparam name="T1">Тип модели.</typeparam>
        /// <typeparam name="T2">Тип окна.</typeparam>
        /// <param name="dataSource">Источник данных.</param>
        /// <param name="entityId">Идентификатор сущности.</param>
        public static void TryReloadOpenedPresenter<TPresenter, T1, T2>(DataSource dataSource, string entityId)
            where TPresenter : BaseDictionaryPresenterTemplate<T2, T1>
            where T1 : IDictionaryModel
            where T2 : IBaseDictionaryView
        {
            // The cast picks the overload that takes a ViewContext and passes null for it.
            TryReloadOpenedPresenter<TPresenter, T1, T2>(dataSource, entityId, (ViewContext)null);
        }
        
        /// <summary>
        /// Попытка выполнения кода до закрытия вьюхи.
        /// </summary>
        public override void OnClosing()
        {
            // A running load is aborted before the handlers are detached and the base closes the
            // view.
            if (SimpleModel.InProgress == true)
            {
                OnBatchReadAbort();
            }

            UnsubscribeFromGridHelperEvents();

            // These removals are unconditional. For the web client, where nothing was attached,
            // removing an absent handler is a no-op.
            SimpleModel.SchemasLoaded -= SimpleModel_SchemasLoaded;
            SimpleModel.DataLoaded -= SimpleModel_DataLoaded;
            SimpleModel.DataLoading -= SimpleModel_DataLoading;

            base.OnClosing();
        }
        
        /// <summary>
        /// Попытка выполнения кода после закрытия вьюхи.
        /// </summary>
        public override void OnClosed()
        {
            string tempDbFile = null;
            // The paging file name is read before base.OnClosed and kept in a local. The delete is
            // queued through Post rather than run inline, and nothing is queued when no local
            // outcome exists or the name is empty.
            if (SimpleModel.LocalDbOutcome != null)
            {
                tempDbFile = SimpleModel.LocalDbOutcome.PagingFileName;
            }

            base.OnClosed();

            if (string.IsNullOrEmpty(tempDbFile) == false)
            {
                MainThreadSynchronizationContext.Post(
                    s => PathHelper.TryAsyncDeleteFile(tempDbFile),
                    null);
            }
        }

        /// <summary>
        /// Загрузка из excel на клиенте.
        /// </summary>
        /// <param name="sender">Источник события.</param>
        /// <param name="args">Аргументы события.</param>
        public virtual void LoadExcelData(IBaseDictionaryView sender, LoadExcelDataEventArgs args)
        {
            // Without Excel data no background command is started.
            if (args.Data == null)
            {
                return;
            }
            
            LoadingDataFromExcelResult loadResult = null;
            // The command's own out result is always null. The load result reaches the completion
            // handler only through the captured loadResult local.
            BackgroundCommand loadDataCommand = (IBackgroundHandler bgHandler, out object result, object[] parameters) =>
                {
                    loadResult = SimpleModel.LoadDataFromExcel(bgHandler, args.Data, args.Additional);

                    result = null;
                    return true;
                };

            BeginBackgroundCommand(
                "Выполнение операции",
                BghInViewContextBuilder.FromBackgroundCommand(loadDataCommand).
                    OnCompleted(
                    (object s2, CompleteState e2) =>
                    {
                        // loadResult is null if the background command never ran, and then
                        // nothing is refreshed. The local store is refreshed from the source data and
                        // statuses even when Success is false, so rows show their statuses before
                        // the errors are listed.
                        if (loadResult == null)
                        {
                            return;
                        }

                        SimpleModel.RefreshLocalDbFromLoadResult(
                            loadResult.SourceData,
                            loadResult.Statuses);

                        View.RefreshGrid(new RefreshGridState(RefreshGridState.RefreshMode.CheckedColumnsAffected));
                        
                        if (loadResult.Success)
                        {
                            View.ShowSuccessMessage("Данные сохранены");
                        }
                        else
                        {
                            ShowLoadResultErrors(loadResult);
                        }
                    }).
                    OnFailed(
                    (object s3, Exception e3) =>
                        {
                            Tasks.SaveAndShowSvodError("Ошибка при загрузке данных через excel-форму", e3);
                        }),
                        null);
        }

        /// <summary>
        /// Действие при сортировке.
        /// </summary>
        /// <param name="sender">Источник события.</param>
        /// <param name="e">Аргументы события.</param>
        private void OnGridSortChanged(object sender, SortFilterChangedEventArgs e)
        {
            // The table name is written on the background thread and read in the completion
            // handler. It stays null if preparation throws, but then only the failure handler
            // runs.
            string tableName = null;

            BeginBackgroundCommand(
                "Сортировка записей...",
                BghInViewContextBuilder.FromBackgroundCommand(
                    (IBackgroundHandler bgHadler, out object result, object[] parameters) =>
                        {
                            tableName = PrepareSortingFiltering(e, SimpleModel.LocalDbOutcome);

                            result = null;
                            return true;
                        }).OnCompleted(
                    (s1, e1) => SortingFilteringPrepared(View, e1, e, tableName)).OnFailed(
                    (s2, e2) =>
                    Tasks.SaveAndShowSvodError("Ошибка при сортировке записей", e2)).FailMessageResolver(
                        error => "Ошибка при сортировке записей"),
                new ViewContext.OverrideProperties
                    {
                        HostContainerStyle = new HostContainerStyle { ButtonsVisible = false }
                    });
        }

        /// <summary>
        /// Действие при фильтрации.
        /// </summary>
        /// <param name="sender">Источник события.</param>
        /// <param name="e">Аргументы события.</param>
        private void OnFilterChanged(object sender, SortFilterChangedEventArgs e)
        {
            string tableName = null;

            BeginBackgroundCommand(
                "Фильтрация записей...",
                BghInViewContextBuilder.FromBackgroundCommand(
                    (IBackgroundHandler bgHadler, out object result, object[] parameters) =>
                        {
                            tableName = PrepareSortingFiltering(e, SimpleModel.LocalDbOutcome);

                            result = null;
                            return true;
                        }).OnCompleted(
                    (s1, e1) => SortingFilteringPrepared(View, e1, e, tableName)).OnFailed(
                    (s2, e2) =>
                    Tasks.SaveAndShowSvodError("Ошибка при фильтрации записей", e2)).FailMessageResolver(
                        error => "Ошибка при фильтрации записей"),
                new ViewContext.OverrideProperties
                    {
                        HostContainerStyle = new HostContainerStyle { ButtonsVisible = false }
                    });
        }

        /// <summary>
        /// Обработчик фильтрации/сортировки в фоне.
        /// </summary>
        /// <param name="view">Вьюх справочника.</param>
        /// <param name="completestate">Состояние построения.</param>
        /// <param name="e">Параметры события.</param>
        /// <param name="tableOrdered">Таблица переупорядоченных данных.</param>
        public static void SortingFilteringPrepared(IListWithLocalDbView view, CompleteState completestate, SortFilterChangedEventArgs e, string tableOrdered)
        {
            // On a failed or cancelled run the grid keeps its previous state and
            // FilterChangedCallback is never invoked.
            if (completestate != CompleteState.Success)
            {
                return;
            }
            
            // Clear gives a full Refresh, Filter gives RefreshFilter, and any other mode gives
            // RefreshSort.
            RefreshGridState.RefreshMode refreshMode = e.Mode == SortFilterChangedEventArgs.ChangeMode.Clear ? RefreshGridState.RefreshMode.Refresh :
                e.Mode == SortFilterChangedEventArgs.ChangeMode.Filter ? RefreshGridState.RefreshMode.RefreshFilter : RefreshGridState.RefreshMode.RefreshSort;

            view.RefreshGrid(new RefreshGridState(refreshMode) { TableOrdered = tableOrdered });

            if (e.FilterChangedCallback != null)
            {
                e.FilterChangedCallback.Invoke(null);
            }
        }

        /// <summary>
        /// Обработчик сортировки/фильтрации.
        /// </summary>
        /// <param name="e">Аргументы события.</param>
        /// <param name="localDbOutcome">Выборка данных.</param>
        /// <returns>Таблица с переупорядоченными данными.</returns>
        public static string PrepareSortingFiltering(SortFilterChangedEventArgs e, SchemableRelationalOutcome localDbOutcome)
        {
            // Every mode other than Sort, including Clear, goes through PrepareFiltering with the
            // same sort statement, filter and values. The returned table name is passed to the
            // grid as TableOrdered.
            if (e.Mode != SortFilterChangedEventArgs.ChangeMode.Sort)
            {
                /* фильтруем */
                return localDbOutcome.PrepareFiltering(e.TableName, e.SortStatement, e.Filter, e.FilterValues);
            }

            /* сортируем */
            return localDbOutcome.PrepareSorting(e.TableName, e.SortStatement, e.Filter, e.FilterValues);
        }

        /// <summary>
        /// Обработчик итогов от грида.
        /// </summary>
        /// <param name="sender">Источник события.</param>
        /// <param name="e">Аргументы события.</param>
        private void OnSummaryValueRequested(object sender, SummaryValueRequestedEventArgs e)
        {
            object summaryValue = null;
            BeginBackgroundCommand(
                "Вычисление итога",
                BghInViewContextBuilder.FromBackgroundCommand(
                    (IBackgroundHandler bgHadler, out object result, object[] parameters) =>
                        {
                            // The summary is computed in the background and handed to the
                            // completion handler through the captured local.
                            summaryValue = CalculateSummaryValue(e);

                            result = null;
                            return true;
                        }).OnCompleted(
                    (s1, e1) => SummaryValueComplete(e1, e, summaryValue)).OnFailed(
                    (s2, e2) =>
                    Tasks.SaveAndShowSvodError("Ошибка при вычислении итога", e2)),
                new ViewContext.OverrideProperties
                    {
                        HostContainerStyle = new HostContainerStyle { ButtonsVisible = false }
                    });
        }

        /// <summary>
        /// Вычисление итога для запроса e.
        /// </summary>
        /// <param name="e">Аргументы запроса.</param>
        /// <returns>Значение итога.</returns>
        public object CalculateSummaryValue(SummaryValueRequestedEventArgs e)
        {
            return SimpleModel.LocalDbOutcome.CalculateSummaryValue(e.TableName, e.SourceColumn, e.SummaryType, e.CheckedColumn);
        }

        /// <summary>
        /// Окончание выполнения группового назначения значения флага.
        /// </summary>
        /// <param name="sender">Объект, инициировавший операцию.</param>
        /// <param name="completestate">Состояние завершения работы.</param>
        public virtual void MarkDataTableCompleted(object sender, CompleteState completestate)
        {
            MarkDataTableCompleted(View, sender, completestate);
        }

        /// <summary>
        /// Окончание выполнения группового назначения значения флага.
        /// </summary>
        /// <param name="view">Вызвавший делегат вьюх.</param>
        /// <param name="sender">Объект, инициировавший операцию.</param>
        /// <param name="completestate">Состояние завершения работы.</param>
        public static void MarkDataTableCompleted(IListWithLocalDbView view, object sender, CompleteState completestate)
        {
            // The callback is read before the completion state is checked, so sender must always
            // be an IBackgroundHandler whose Arguments is an object[] of at least eight items,
            // with item 7 null or a BatchCheckCallbackDelegate; otherwise the cast throws even for
            // a failed run. The grid refresh and the callback happen only on success.
            var callback = (BatchCheckedEventArgs.BatchCheckCallbackDelegate)((object[])((IBackgroundHandler)sender).Arguments)[7];

            if (completestate != CompleteState.Success)
            {
                return;
            }

            view.RefreshGrid(new RefreshGridState());
            if (callback != null)
            {
                callback.Invoke(null);
            }
        }

        /// <summary>
        /// Обработчик запроса на определение числа отмеченных записей на данном бэнде.
        /// </summary>
        /// <param name="sender">Объект, инициировавший операцию.</param>
        /// <param name="e">Параметры вызова.</param>
        private void OnGridCheckedRowsCalc(object sender, GridCheckedCalcEventArgs e)
        {
            // The count is 0 when there is no local outcome, no data set, no table, or no CHECKED
            // column. Only the first table is checked for that column, whatever BandKey names.
            e.CheckedCount = (this.SimpleModel.LocalDbOutcome != null &&
                              this.SimpleModel.LocalDbOutcome.Data != null &&
                              this.SimpleModel.LocalDbOutcome.Data.Tables.Count > 0 && this.SimpleModel.LocalDbOutcome.Data.Tables[0].Columns.Contains("CHECKED"))
                                 ? this.SimpleModel.LocalDbOutcome.CalculateCheckedRowsCount(
                                     e.BandKey,
                                     e.CheckedColumn)
                                 : 0;
        }
        
        /// <summary>
        /// Реакция на заполнение фильтра.
        /// </summary>
        /// <param name="sender">Источник события.</param>
        /// <param name="e">Аргументы события.</param>
        private void OnRowFilterDropDownPopulate(object sender, GridRowFilterDropDownPopulateEventArgs e)
        {
            // With a callback, the distinct values are loaded in the background and the callback
            // runs only on success. Without one, e.Values is filled synchronously before this
            // handler returns.
            if (e.Callback != null)
            {
                BeginBackgroundCommand(
                    "Подгрузка значений для фильтра...",
                    BghInViewContextBuilder.FromBackgroundCommand(
                        (IBackgroundHandler bghandler, out object result, object[] parameters) =>
                            {
                                SimpleModel.LocalDbOutcome.GetDistinctValues(e.BandKey, e.Column, e.AllowFilter, e.Filter, e.FilterValues, e.Values);

                                result = null;
                                return true;
                            }).OnCompleted(
                        (s, c) =>
                            {
                                if (c == CompleteState.Success && e.Callback != null)
                                {
                                    e.Callback.Invoke();
                                }
                            }).OnFailed(
                        (s, e2) => ErrorHelper.ShowAndLogError("Ошибка при подгрузке значений для фильтра", e2)).
                        FailMessageResolver(error => "Ошибка при подгрузке значений для фильтра"),
                    new ViewContext.OverrideProperties
                        {
                            HostContainerStyle = new HostContainerStyle { ButtonsVisible = false }
                        });
            }
            else
            {
                SimpleModel.LocalDbOutcome.GetDistinctValues(e.BandKey, e.Column, e.AllowFilter, e.Filter, e.FilterValues, e.Values);
            }
        }

        private void SimpleModel_DataLoading(object sender, EventArgs e)
        {
            // Drawing is posted to the main thread context, so the view is updated there whichever
            // thread raised the model event.
            MainThreadSynchronizationContext.Post(delegate
                {
                    View.ProgressDraw(SimpleModel, ProgressState.DataBinding);
                }, null);
        }

        /// <summary>
        /// Выполняется по окончанию загрузки модели.
        /// </summary>
        public virtual void SimpleModel_DataLoaded(object sender, EventArgs e)
        {
            MainThreadSynchronizationContext.Post(delegate
                {
                    View.ProgressDraw(SimpleModel, ProgressState.Unlocked);
                }, null);
        }

        /// <summary>
        /// Обработчик события схемы загрузки.
        /// </summary>
        /// <param name="sender">Источник события.</param>
        /// <param name="e">Параметры события.</param>
        private void SimpleModel_SchemasLoaded(object sender, EventArgs e)
        {
            // The opening timer is created only for entities that support a progress bar, have a
            // Guid, and run outside the web client. Otherwise m_openingTimer stays as it was, and
            // DisposeTimer accepts null.
            if (SimpleModel.EntityDescription != null && SimpleModel.EntityDescription.SupportProgressBar)
            { 
                if (SimpleModel.Identifier.Guid.HasValue && !SvodApplication.IsWebClient)
                {
                    m_openingTimer = CreateTimer();                    
                }
            }

            if (IsProgressiveDraw())
            {
                MainThreadSynchronizationContext.Post(
                    delegate
                    {
                        View.ProgressDraw(SimpleModel, ProgressState.Starting);

                        // The fog calls apply only when the view is hosted in a FrameContext that
                        // has a host container.
                        if (ViewContext is FrameContext && (((FrameContext)ViewContext).HostContainer) != null)
                        {
                            ((FrameContext)ViewContext).HostContainer.Unfog();
                            ((FrameContext)ViewContext).HostContainer.Fog();
                        }

                    },
                    null);
            }
        }

        /// <summary>
        /// Прерыдывание закрузки списка.
        /// </summary>
        /// <param name="sender">Источник события.</param>
        /// <param name="args">Параметры события.</param>
        private void View_LoadAbort(IBaseDictionaryView sender, EventArgs args)
        {
            OnBatchReadAbort();
        }

        /// <summary>
        /// Выполняет прерывание загрузки списка.
        /// </summary>
        private void OnBatchReadAbort()
        {
            // Guid.Empty means there is no load command to abort. The abort handler is keyed by
            // this identifier, so repeated aborts of one load share one key.
            if (SimpleModel.LoadCommandIdentifier == Guid.Empty)
            {
                return;
            }

            // запускаем после отменяющего в основном потоке - для пагинации
            IBackgroundHandler bghAbort = 
                BghBuilder.FromAction(() => SimpleModel.AbortBatchReadOutcome(SimpleModel.DataLoader, SimpleModel.LoadCommandIdentifier, DataSource))
                .OnFailed((s, e) => Tasks.SaveAndShowSvodError("Ошибка при прерывании загрузки", e))
                .Build(
                new BackgroundHandlerContext(BGHandlerTypes.Short),
                new BackgroundHandlerKey("DLP_ABORT", SimpleModel.LoadCommandIdentifier.ToString()));

            // Build may return no handler, and then nothing is aborted. When the handler exists
            // but is not ready, this method also does nothing.
            if (bghAbort == null)
            {
                return;
            }

            // если очередь доступна, выполняем правильно
            if (bghAbort.IsReady)
            {
                bghAbort.ExecuteOperation("Прерывание загрузки");
            }
        }

        /// <summary>
        /// Обновление грида.
        /// </summary>
        public void UpdateListFromServer(List<object> objectsForUpdate)
        {
            // в веб-приложении необходимо загружать с сервера целиком
            if (SvodApplication.IsWebClient)
            {
                return;
            }

            BeginBackgroundCommand(
                "Обновление...",
                BghInViewContextBuilder.FromBackgroundCommand(
                    (IBackgroundHandler bghandler, out object result, object[] parameters) =>
                        {
                            // The grid is unbound before the model is changed from the background
                            // thread. Both the completed and the failed handlers call BindData, so
                            // after any outcome the grid is bound again.
                            MainThreadSynchronizationContext.Send(s => View.UnBindData(), null);
                            SimpleModel.UpdateListFromServer(bghandler, objectsForUpdate);
                            result = null;
                            return true;
                        }).OnCompleted(
                        (s2, e2) =>
                            {
                                View.BindData();
                                View.UpdateListFromServer(objectsForUpdate);
                            }).OnFailed(
                        (s3, e3) =>
                            {
                                View.BindData();
                                Tasks.SaveAndShowSvodError("Ошибка при обновлении списка", e3);
                            }),                    
                null);
        }

        #region Explicit Interface Methods

        /// <summary>
        /// The base call is non-virtual, so it reaches the base class implementation directly and
        /// skips any override of OnValuesSelecting in this class or its subclasses.
        /// </summary>
        void IBaseDictionaryPresenter.OnValuesSelecting(SelectingViewEventBaseArgs args)
        {
            base.OnValuesSelecting(args);
        }

        #endregion
    }
}
