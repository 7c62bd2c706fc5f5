using System;
using System.Configuration;
using System.Data.SqlClient;

using Allabex.Core;
using Allabex.Core.Data;
using Allabex.Core.DomainControllers;
using Allabex.Core.DomainControllers.UI;
using Allabex.Core.DomainObjects;
using Allabex.Core.DomainObjects.Nodes;
using Allabex.Core.Logging;
using Allabex.Core.Multithreading;
using Allabex.Core.Nodes;
using Allabex.Core.ServiceHelper;
using Allabex.Core.Utils;
using Allabex.Core.Views;
using Allabex.DbClient;
using Allabex.SqlAdministrator.Configuration;
using Allabex.SqlAdministrator.DomainControllers.UI;
using Allabex.SqlAdministrator.DomainObjects;
using Allabex.SqlAdministrator.DomainObjects.Interfaces;
using Allabex.SqlAdministrator.Views;
using Allabex.SqlAdministrator.Views.SettingsViews;

namespace Allabex.SqlAdministrator.DomainControllers
{
    /// <summary>
    /// Основной класс, обрабатывающий работу с деревом.
    /// </summary>
    public class SqlAdminNavigatorController : NavigatorController
    {
        /// <summary>
        /// Модель навигатора.
        /// </summary>
        private SqlAdminNavigatorModel m_sqlAdminNavigatorModel;

        /// <summary>
        /// Представление навигатора.
        /// </summary>
        private ISqlAdminNavigatorView m_navigatorView;

        /// <summary>
        /// Текущий выделенный узел.
        /// </summary>
        private object m_selectedNode;

        /// <summary>
        /// Контроллер меню.
        /// </summary>
        private readonly SqlAdminMainMenuController m_menuController;

        /// <summary>
        /// Поток выбора нового выделения.
        /// </summary>
        private IBackgroundHandler m_selectedBgHandler;

        /// <summary>
        /// Поток разворачивания узла раскрываемого узла.
        /// </summary>
        private IBackgroundHandler m_expandBgHandler;

        /// <summary>
        /// Поток сохранения нового значения настройки.
        /// </summary>
        private IBackgroundHandler m_settingChangeBgHandler;

        /// <summary>
        /// имя добавляемого/обновляемого узла.
        /// </summary>
        private string m_updateSelectedName;

        /// <summary>
        /// Событие перед выделением узла.
        /// </summary>
        public event NodeHandler BeforeSelectedNodeChanged;

        /// <summary>
        /// Событие после выделения узла.
        /// </summary>
        public event NodeHandler AfterSelectedNodeChanged;

        /// <summary>
        /// Конструктор по умолчанию.
        /// </summary>
        /// <param name="menuController">Контроллер меню</param>
        public SqlAdminNavigatorController(SqlAdminMainMenuController menuController)
        {
            m_menuController = menuController;
        }

        /// <summary>
        /// Создание экземпляра модели.
        /// </summary>
        /// <param name="connectionSettings">Настройки подключения.</param>
        /// <returns>Созданная модель.</returns>
        protected override NavigatorModel CreateModel(ConnectionSettings connectionSettings)
        {
            m_sqlAdminNavigatorModel = new SqlAdminNavigatorModel(connectionSettings);
            return m_sqlAdminNavigatorModel;
        }

        /// <summary>
        /// Привязка представления.
        /// </summary>
        /// <param name="view">Представление навигатора.</param>
        public void BindView(ISqlAdminNavigatorView view)
        {
            if (view == null)
            {
                throw new ArgumentNullException("view", "Не инициализирован INavigatorView.");
            }
            m_navigatorView = view;
            m_navigatorView.BeforeNodeExpand += NavigatorOnBeforeNodeExpand;
            m_navigatorView.SelectedNodeChanged += ProcessSelectedNode;
         }

        /// <summary>
        /// Метод, обрабатывающий событие "перед раскрытием узла".
        /// </summary>
        /// <param name="sender">Отправитель сообщения.</param>
        /// <param name="leafData">Данные листа.</param>
        private void NavigatorOnBeforeNodeExpand(object sender, NavigatorLeaf leafData)
        {
            //пере-запрос необходимых данных до обработки узла
            PrepareNode(leafData);

            //заполнение потока обновления дочернего узла
            var backgroundHelper = new BackgroundHelper(LoadNodesData, leafData, m_navigatorView.GetNodeDB(sender), sender);
            // The handler is stored in a field because the completion callback reads its Arguments
            // and Result back; a second expand started before the first completes overwrites it,
            // so the callback may draw the wrong branch.
            m_expandBgHandler = MTManager.GetBGHandler(BGHandlerTypes.Forced, this, (int)Enumerators.ThreadUpdateSelectedNode, backgroundHelper, LoadNodesDataCompleted, null);

            //если поток somehow is null - выходим
            if (m_expandBgHandler == null)
            {
                return;
            }

            //запуск потока
            m_expandBgHandler.ExecuteOperation("Пожалуйста подождите, идет получение узлов объекта...");
        }

        /// <summary>
        /// Метод, обрабатывающий поток для "получения узлов узла"
        /// </summary>
        /// <param name="bghandler">Фоновый поток.</param>
        /// <param name="result">Результат работы.</param>
        /// <param name="arguments">Аргументы команды.</param>
        /// <returns>Успех или неуспех запуска команды.</returns>
        private bool LoadNodesData(IBackgroundHandler bghandler, out object result, params object[] arguments)
        {
            // Arguments arrive in the order given to BackgroundHelper: the leaf first, then the
            // database name taken from the view for the expanded node.
            result = m_sqlAdminNavigatorModel.LoadNodes((NavigatorLeaf)arguments[0], (string)arguments[1]);
            return true;
        }

        /// <summary>
        /// Метод, обрабатывающий окончание потока "получения информации об узле"
        /// </summary>
        /// <param name="sender">Отправитель сообщения.</param>
        /// <param name="state">Состояние обработчика.</param>
        private void LoadNodesDataCompleted(object sender, CompleteState state)
        {
            var nodes = m_expandBgHandler.Result as ITreeStruct<ILeaf>;

            if (nodes == null)
            {
                return;
            }
            // Index 2 is the tree node passed as sender on expand; index 0 is the leaf, which is
            // flagged as loaded below so it is not fetched again.
            var node = ((object[]) m_expandBgHandler.Arguments)[2];
            ((ITreeViewUI)ViewUI).DrawBranch(nodes, node);


            ((NavigatorLeaf) ((object[]) m_expandBgHandler.Arguments)[0]).SqlAdminNodesLoaded = true;

            //перерисовка узла
            var tempName = m_updateSelectedName;
            // The pending name is cleared before selecting so that it applies to one refresh only
            // and does not leak into the next expand.
            m_updateSelectedName = null;
            m_navigatorView.SelectChildNode(node, tempName);
        }

        /// <summary>
        /// Метод, обрабатывающий событие "выбор нового узла".
        /// </summary>
        /// <param name="sender">Отправитель сообщения.</param>
        /// <param name="leaf">Описание листа.</param>
        private void ProcessSelectedNode(object sender, NavigatorLeaf leaf)
        {
            //заполнение потока получения информации об выделеном узле
            var backgroundHelper = new BackgroundHelper(GetLeafInfo, sender, leaf);
            // The handler is created but never executed here; leaf info is loaded synchronously
            // below, and the handler only serves as the argument passed to GetLeafInfo.
            m_selectedBgHandler = MTManager.GetBGHandler(BGHandlerTypes.Forced, this,
                (int) Enumerators.ThreadUpdateSelectedNode, backgroundHelper, GetLeafInfoCompleted,
                GetLeafInfoFailed);

            //если поток somehow is null - выходим
            if (m_selectedBgHandler == null)
            {
                return;
            }

            //событие: перед изменением выделенного узла
            if (BeforeSelectedNodeChanged != null)
            {
                // Listeners are notified only after the handler was obtained, so a null handler
                // leaves selection unchanged and fires no events.
                BeforeSelectedNodeChanged(sender, leaf);
            }

            //получения текущего выделения.
            m_selectedNode = sender;

            try
            {
                object result;
                // Runs on the calling thread, so SqlException from the model is shown as a
                // warning, while any other exception is rethrown by GetLeafInfoFailed.
                GetLeafInfo(m_selectedBgHandler, out result, sender, leaf);
                GetLeafInfoCompleted(leaf, sender, result);
            }
            catch (Exception e)
            {
                // Any exception that is not a SqlException propagates out of this event handler to
                // the caller.
                GetLeafInfoFailed(sender, e);
            }
        }

        /// <summary>
        /// Метод, обрабатывающий поток для "получения информации об узле"
        /// </summary>
        /// <param name="bghandler">Фоновый поток.</param>
        /// <param name="result">Результат работы.</param>
        /// <param name="arguments">Аргументы команды.</param>
        /// <returns>Успех или неуспех запуска команды.</returns>
        private bool GetLeafInfo(IBackgroundHandler bghandler, out object result, params object[] arguments)
        {
            result = LoadLeafInfo(arguments[0], (NavigatorLeaf) arguments[1]);
            return true;
        }

        /// <summary>
        /// Метод, обрабатывающий окончание потока "получения информации об узле"
        /// </summary>
        /// <param name="sender">Отправитель сообщения.</param>
        /// <param name="state">Состояние обработчика.</param>
        private void GetLeafInfoCompleted(object sender, CompleteState state)
        {
            // This overload is bound as the background completion callback and reads arguments as
            // sender at index 0 and leaf at index 1.
            var leaf = (NavigatorLeaf) ((object[]) m_selectedBgHandler.Arguments)[1];

            m_navigatorView.ShowNodeInfo(((object[]) m_selectedBgHandler.Arguments)[0], leaf,
                m_selectedBgHandler.Result);
            m_selectedNode = ((object[]) m_selectedBgHandler.Arguments)[0];

            if (AfterSelectedNodeChanged != null)
            {
                AfterSelectedNodeChanged(((object[]) m_selectedBgHandler.Arguments)[0], leaf);
            }
        }

        /// <summary>
        /// Метод, обрабатывающий окончание потока "получения информации об узле"
        /// </summary>
        /// <param name="leaf">Данные об отображаемом элементе.</param>
        /// <param name="selectedNode">Выделенный элемент навигатора.</param>
        /// <param name="info">Информация.</param>
        private void GetLeafInfoCompleted(NavigatorLeaf leaf, object selectedNode, object info)
        {
            // Overload used by the synchronous path in ProcessSelectedNode; it takes the values
            // directly instead of from the handler.
            m_navigatorView.ShowNodeInfo(selectedNode, leaf, info);
            m_selectedNode = selectedNode;

            if (AfterSelectedNodeChanged != null)
            {
                AfterSelectedNodeChanged(selectedNode, leaf);
            }
        }

        /// <summary>
        /// Метод, обрабатывающий неуспех потока "получения информации об узле"
        /// </summary>
        /// <param name="sender">Отправитель сообщения.</param>
        /// <param name="error">Ошибка.</param>
        private void GetLeafInfoFailed(object sender, Exception error)
        {
                // Only server errors become a dialog; every other exception type is rethrown to
                // the caller.
                if (error is SqlException)
            {
                ChooseBox.Show(error.Message, "Ошибка обращения к серверу", ChooseBoxButtons.Ok, ChooseIcons.Warning);
            }
                else
                throw error;
        }

        /// <summary>
        /// Создание информации для узла навигатора.
        /// </summary>
        /// <param name="sender">Нода навигатора.</param>
        /// <param name="leaf">Описание листа.</param>
        /// <returns>Информация об узле.</returns>
        private object LoadLeafInfo(object sender, NavigatorLeaf leaf)
        {
            if (leaf == null)
            {
                throw new ArgumentNullException("leaf", "Не инициализировано описание листа");
            }

            // Preparable leaves refresh their data with the configured connection string before
            // their view is built.
            PrepareNode(leaf);

            switch (leaf.SqlAdminNodeType)
            {
                case SqlAdminNodeType.Instance:
                    return new SQLServerSettingsView(leaf.SqlAdminProperties);

                case SqlAdminNodeType.Ssas:
                    return new SsasDataView(leaf.SqlAdminProperties);

                case SqlAdminNodeType.DataBase:
                    var propertiesDB = m_sqlAdminNavigatorModel.LoadDbProperties(m_navigatorView.GetNodeDB(sender));
                    // Database properties are stored back on the leaf so later code reading the
                    // leaf sees the freshly loaded values.
                    leaf.SqlAdminProperties = propertiesDB;
                    var databaseView = SQLDatabaseSettingsView.CreateView(propertiesDB);
                    // Only the database view is wired to setting changes; edits in other views are
                    // not saved through this controller.
                    databaseView.SettingChanging += ViewOnSettingChanging;
                    return databaseView;

                case SqlAdminNodeType.Users:
                    // The pending selection name lets the user list highlight the just added or
                    // updated user.
                    return new SqlUserDataView(m_sqlAdminNavigatorModel.LoadUsers(m_navigatorView.GetNodeDB(sender)), m_updateSelectedName);

                case SqlAdminNodeType.Logins:
                    return new SqlGroupDataView(m_sqlAdminNavigatorModel.LoadGroups(m_navigatorView.GetNodeDB(sender)));

                case SqlAdminNodeType.ReportServers:
                    return new SqlReportServersDataView(m_sqlAdminNavigatorModel.LoadReportServers(m_navigatorView.GetNodeDB(sender)));

                case SqlAdminNodeType.SsasDatabase:
                    return new SsasDatabaseDataView(leaf.SqlAdminProperties);

                case SqlAdminNodeType.SsasRoles:
                    return new SsasRolesDataView(m_sqlAdminNavigatorModel.LoadSsasRoles(m_navigatorView.GetNodeDB(sender)));

                case SqlAdminNodeType.SsasCubes:
                    return new SsasCubesDataView(m_sqlAdminNavigatorModel.LoadSsasCubes(m_navigatorView.GetNodeDB(sender)));

                case SqlAdminNodeType.Job:
                    return new SqlTasksDataView(m_sqlAdminNavigatorModel.GetTasks());
                case SqlAdminNodeType.MessagingServers:
                    return new SqlMessagingServersDataView(m_sqlAdminNavigatorModel.LoadMessagingServers(m_navigatorView.GetNodeDB(sender)));
                case SqlAdminNodeType.PrimaryStore:
		            return new SqlPrimaryStoreDataView(m_sqlAdminNavigatorModel.LoadPrimaryStore(m_navigatorView.GetNodeDB(sender)));
                case SqlAdminNodeType.AuditProperties:
                    var auditView = new SqlAuditPropertiesView(m_sqlAdminNavigatorModel.GetAuditSettings());
                    // Audit setting changes are written to the model straight away on the event
                    // thread, with no confirmation.
                    auditView.TryNastrChanged += AuditTryNastrChanged;
                    return auditView;
                case SqlAdminNodeType.AuditBlockedLogins:
                    return new SqlAuditBlockedLoginsView(m_sqlAdminNavigatorModel.GetAuditBlockedLogins());
                // Node types without a view yield null, and ShowNodeInfo receives null as info.
                default:
		            return null;
            }
        }
		
        /// <summary>
        /// Выполнение действий, до создания информации о листе.
        /// </summary>
        /// <param name="leaf">Лист.</param>
        private static void PrepareNode(NavigatorLeaf leaf)
        {
            if (leaf is IPreparable)
            {
                ((IPreparable)leaf).PrepareData(SQLAdminSettings.ConnectionString);
            }
        }

        /// <summary>
        /// Обработка события "Сохранение нового значения настройки"
        /// </summary>
        /// <param name="sender">Отправитель.</param>
        /// <param name="e">Аргументы.</param>
        private void ViewOnSettingChanging(object sender, SettingChangingEventArgs e)
        {
            // The active leaf, not the sender, decides which database is changed, so the view must
            // still be on the same node.
            var leaf = m_navigatorView.GetActiveLeaf();
            if (leaf == null)
            {
                ((ITextLogger)Loggers.Main).Error(string.Format("Невозможно обработать изменение свойства {0}. Нет активного узла.", e.SettingName));
                return;
            }

            switch (leaf.SqlAdminNodeType)
            {
                case SqlAdminNodeType.DataBase:
                    // Setting names are compared ignoring case; an unmatched name starts no
                    // background operation.
                    if (e.SettingName.Equals("RecoveryModel", StringComparison.InvariantCultureIgnoreCase))
                    {
                        if (ChooseBox.Show(string.Format("Вы уверены, что хотите сменить Recovery model на {0}?", e.NewValue), "Предупреждение", ChooseBoxButtons.OkCancel, ChooseIcons.Question) != ChooseBoxDialogResult.Ok)
                        {
                            // Cancelling tells the view to keep the old value since nothing was
                            // saved.
                            e.Cancel = true;
                            return;
                        }
                        var backgroundHelper = new BackgroundHelper(RecoveryModelChanging, leaf.Name, e.NewValue);
                        m_settingChangeBgHandler = MTManager.GetBGHandler(BGHandlerTypes.Forced, this, (int)Enumerators.ThreadDataBaseEdit, backgroundHelper, SettingChangingCompleted, null);
                    }
                    else if (e.SettingName.Equals("Trustworthy", StringComparison.InvariantCultureIgnoreCase))
                    {
                        // NewValue is cast to bool, so this setting must arrive as a boolean or
                        // the cast throws.
                        if (ChooseBox.Show(string.Format("Вы уверены, что хотите {0} Trustworthy?", ((bool)e.NewValue) ? "Включить" : "Выключить"), "Предупреждение", ChooseBoxButtons.OkCancel, ChooseIcons.Question) != ChooseBoxDialogResult.Ok)
                        {
                            e.Cancel = true;
                            return;
                        }
                        var backgroundHelper = new BackgroundHelper(TrustworthyChanging, leaf.Name, (bool)e.NewValue);
                        m_settingChangeBgHandler = MTManager.GetBGHandler(BGHandlerTypes.Forced, this, (int)Enumerators.ThreadDataBaseEdit, backgroundHelper, SettingChangingCompleted, null);
                    }
                    else if (e.SettingName.Equals("UpdateReading", StringComparison.InvariantCultureIgnoreCase))
                    {
                        if (ChooseBox.Show(string.Format("Вы уверены, что хотите {0} подготовку БД к обновлению?", ((bool)e.NewValue) ? "Включить" : "Выключить"), "Предупреждение", ChooseBoxButtons.OkCancel, ChooseIcons.Question) != ChooseBoxDialogResult.Ok)
                        {
                            e.Cancel = true;
                            return;
                        }
                        var backgroundHelper = new BackgroundHelper(UpdateReadingChanging, leaf.Name, (bool)e.NewValue);
                        m_settingChangeBgHandler = MTManager.GetBGHandler(BGHandlerTypes.Forced, this, (int)Enumerators.ThreadDataBaseEdit, backgroundHelper, SettingChangingCompleted, null);
                    }
                    break;
            }

            //если поток somehow is null - выходим
            if (m_settingChangeBgHandler == null)
            {
                // Also reached for unmatched settings and non-database nodes, because the field is
                // reset to null after each run.
                return;
            }

            //запуск потока
            m_settingChangeBgHandler.ExecuteOperation("Пожалуйста подождите, идет сохранение нового значения свойства...");
            // Reset so that a later, unmatched setting does not run this operation again.
            m_settingChangeBgHandler = null;
        }

        private bool RecoveryModelChanging(IBackgroundHandler bghandler, out object result, params object[] arguments)
        {
            // The recovery model value is passed on untyped; arguments are the leaf name then the
            // new value.
            m_sqlAdminNavigatorModel.SetRecoveryModel((string)arguments[0], arguments[1]);
            result = null;
            return true;
        }

        private bool TrustworthyChanging(IBackgroundHandler bghandler, out object result, params object[] arguments)
        {
            m_sqlAdminNavigatorModel.SetTrustworthy((string)arguments[0], (bool)arguments[1]);
            result = null;
            return true;
        }

        private bool UpdateReadingChanging(IBackgroundHandler bghandler, out object result, params object[] arguments)
        {
            m_sqlAdminNavigatorModel.SetUpdateReading((string)arguments[0], (bool)arguments[1]);
            result = null;
            return true;
        }

        /// <summary>
        /// Метод, обрабатывающий окончание потока смены значения настройки
        /// </summary>
        /// <param name="sender">Отправитель сообщения.</param>
        /// <param name="state">Состояние обработчика.</param>
        private static void SettingChangingCompleted(object sender, CompleteState state)
        {
        }

        private void AuditTryNastrChanged(object sender, EventArgs e)
        {
            // Sender must be the SqlAuditPropertiesView that raised the event, otherwise the cast
            // throws.
            m_sqlAdminNavigatorModel.SetAuditTryNastr(((SqlAuditPropertiesView)sender).TryNastr);
        }

        /// <summary>
        /// Метод, вызываемый после инициализации основной формы.
        /// </summary>
        public void AfterDrawInit()
        {
            m_navigatorView.InitView();
            var rootNode = m_navigatorView.GetRootNode();
            // Expanding the root triggers BeforeNodeExpand, which loads the first level of nodes.
            m_navigatorView.SetNodeExpanded(rootNode, true);
        }

        /// <summary>
        /// Получение текущего выделенного узла.
        /// </summary>
        public object GetSelectedNode()
        {
            // Returns the last node whose info was shown, or the sender set during a selection in
            // progress.
            return m_selectedNode;
        }

        /// <summary>
        /// Неоходимо используется для контроллера меню
        /// </summary>
        /// <param name="node">Текущая нода.</param>
        public object GetParentNode(object node)
        {
            return m_navigatorView.GetParentNode(node);
        }

        /// <summary>
        /// Получение описания листа по активной node.
        /// </summary>
        /// <param name="node">Исходная node.</param>
        public NavigatorLeaf GetNodeLeaf(object node)
        {
            return m_navigatorView.GetNodeDescription(node);
        }

        /// <summary>
        /// Получение связанного сервера.
        /// </summary>
        /// <param name="node">Исходная node.</param>
        public string GetNodeServer(object node)
        {
            return m_navigatorView.GetNodeServer(node);
        }

        /// <summary>
        /// Получение связанной БД.
        /// </summary>
        /// <param name="node">Исходная node.</param>
        public string GetNodeDB(object node)
        {
            return m_navigatorView.GetNodeDB(node);
        }

        /// <summary>
        /// Обновление узла.
        /// </summary>
        /// <param name="node">Узел.</param>
        /// <param name="selectedName">Имя узла, который необходимо сделать выбранным после обновления родительского.</param>
        public void RefreshNode(object node, string selectedName)
        {
            if (node == null)
            {
                return;
            }
            // Collapsing first makes the following update reload the children through the expand
            // path.
            m_navigatorView.SetNodeExpanded(node, false);
            // Stored for LoadNodesDataCompleted, which selects the matching child once the reload
            // finishes.
            m_updateSelectedName = selectedName;
            m_navigatorView.UpdateNode(node);
        }

        /// <summary>
        /// Обновление узла.
        /// </summary>
        /// <param name="node">Узел.</param>
        public void RefreshNode(object node)
        {
            // An empty name asks for no specific child to be selected after the reload.
            RefreshNode(node, "");
        }

        /// <summary>
        /// Обновление родительского узла.
        /// </summary>
        /// <param name="node">Дочерний узел.</param>
        /// <param name="selectedName">Имя узла, который необходимо сделать выбранным после обновления родительского.</param>
        public void RefreshParentNode(object node, string selectedName)
        {
            var parentNode = m_navigatorView.GetParentNode(node);
            if (parentNode == null)
            {
                // The root has no parent, so refreshing it through this method does nothing.
                return;
            }
            RefreshNode(parentNode, selectedName);
        }

        /// <summary>
        /// Сохранить грид в Excel.
        /// </summary>
        public void SaveGridToExcel()
        {
            m_navigatorView.SaveGridToExcel();
        }

        /// <summary>
        /// Метод, обрабатывающий событие "перед вызовом меню для элемента".
        /// </summary>
        /// <param name="leaf">Данные об отображаемом элементе.</param>
        protected override void LoadMenu(ILeaf leaf)
        {
            if (leaf == null)
            {
                return;
            }

            //синхронизация списков контекстного меню
            ((ContextMenuController<ILeaf>)m_contextMenuController).Model = m_menuController.GetNodeItems(((NavigatorLeaf)leaf).SqlAdminNodeType);
        }
        
        /// <summary>
        /// Логика фильтрации элемента.
        /// </summary>
        /// <param name="item">Описание отображаемого объекта.</param>
        /// <returns>Отображать объект или нет.</returns>
        public override bool Filter(ILeaf item)
        {
            var result = base.Filter(item);
            if (!result)
            {
                return result;    
            }

            //фильтрация меню для элемента.
            var menuItem = item as MenuLeaf;
            var node = GetSelectedNode();
            var hasNode = m_navigatorView.HasNodeItems(node);
            // Items that are not MenuLeaf are hidden; the flags hide items by whether the selected
            // node has children and by enable or disable keys.
            if ((menuItem == null) ||
                (menuItem.DisableNoEmpty && hasNode) ||
                (!menuItem.AllowNoItem && !hasNode) ||
                (!string.IsNullOrEmpty(menuItem.EnableKey) && !m_navigatorView.EnableByKey(menuItem.EnableKey)) ||
                (!string.IsNullOrEmpty(menuItem.DisableKey) && m_navigatorView.EnableByKey(menuItem.DisableKey)))
            {
                return false;
            }

            return result;
        }

        /// <summary>
        /// Получение данных для узла плагина.
        /// </summary>
        /// <param name="bghandler">Поток плагина.</param>
        /// <param name="result">Результат.</param>
        /// <param name="arguments">Данные, необходимые в плагине.</param>
        public override bool GetNodePlugin(IBackgroundHandler bghandler, out object result, object[] arguments)
        {
            // This navigator has no plugin nodes, so it reports success with no data.
            result = null;
            return true;
        }

        /// <summary>
        /// Получение имени для выделяемого узла - если удаляется один из узлов.
        /// </summary>
        /// <param name="node">Удаляемый узел.</param>
        /// <returns></returns>
        public string GetNeighbourNodeName(object node)
        {
            return m_navigatorView.GetNeighbourNodeName(node);
        }

        /// <summary>
        /// Получение значения аргумента для активного листа
        /// </summary>
        /// <returns>Значение аргумента или null, если нет результата.</returns>
        public object GetArgumentValueLeaf(string argumentkey)
        {
            // Reads the argument from the leaf of the node last shown as selected.
            return ReturnArgumentValueLeaf(GetNodeLeaf(GetSelectedNode()), argumentkey);
        }

        /// <summary>
        /// The main menu's arguments: those of the navigator, else those of the view (the row of
        /// the properties window's list for PROPERTIES).
        /// </summary>
        public override object GetArgumentValue(string argumentKey)
        {
            return base.GetArgumentValue(argumentKey) ?? (m_navigatorView == null ? null : m_navigatorView.ValueGetter(argumentKey));
        }

        /// <summary>
        /// Метод смены состояния триггера аудита
        /// </summary>
        /// <param name="state">true - включить, false - выключить</param>
        public void SetAuditState(bool state)
        {
            m_sqlAdminNavigatorModel.SetAuditState(state);
        }

        public void AuditUnblockUser(string userName)
        {
            m_sqlAdminNavigatorModel.AuditUnblockUser(userName);
        }

        public void SetBlockDbUser(string dbName, string[] users, bool state)
        {
            m_sqlAdminNavigatorModel.BlockDbUser(dbName, users, state);
        }

        public HtmlResult SetBlockLogin(string dbName, string[][] userData, bool state)
        {
            return m_sqlAdminNavigatorModel.SetBlockLogin(dbName, userData, state);
        }

        public HtmlResult GetUserJournal(string dbName, string userId)
        {
            return m_sqlAdminNavigatorModel.GetUserJournal(dbName, userId);
        }
    }
}
