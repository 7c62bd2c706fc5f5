/*
 * Shows the certificates of an outcome in a grid, with a site picker, a server text box and a
 * toolbar built from a node tree. The constructor sets up the designer controls. Draw builds the
 * toolbar through Configure, binds the grid through PrepareForm and hooks Closing. ShowView
 * restores saved credentials and grid layout, then reports any connection result through
 * ErrorConnect. A site change, the Refresh button and the login prompt all call RefreshOutcome,
 * which fires a reload event with a new identifier. RefreshView rebinds the grid from the outcome
 * it receives, and the Closing handler detaches the handlers that Configure, PrepareForm and
 * RefreshSites attach.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using Allabex.Core.Configuration;
using Allabex.Core.DomainModels;
using Allabex.Core.DomainObjects;
using Allabex.Core.DomainObjects.Nodes;
using Allabex.Core.DomainObjects.OutcomeIdentifiers;
using Allabex.Core.MonoControls;
using Allabex.Core.MonoControls.Dialogs;
using Allabex.Core.MonoControls.Grid;
using Allabex.Core.MonoControls.ToolBar;
using Allabex.Core.MonoViews;
using Allabex.Core.MonoViews.Controls;
using Allabex.Core.MonoViews.Enums;
using Allabex.Core.MonoViews.Forms;
using Allabex.Core.MonoViews.UI;
using Allabex.Core.MonoViews.UI.Abstract;
using Allabex.Core.MonoViews.UIBuilders;
using Allabex.Core.MonoViews.Utils;
using Allabex.Core.MonoViews.Utils.Abstract;
using Allabex.Core.MonoViews.UtilTypes.UI.Abstract;
using Allabex.Core.Personalization;
using Allabex.Core.ResourceProvider;
using Allabex.Core.Tasks;
using Allabex.Core.Tree;
using Allabex.Core.Utils;
using Allabex.Core.Views;
using Allabex.Core.Views.Events;
using Allabex.Core.Views.ViewStates;
using Allabex.Meta.DomainControllers.Models;
using Allabex.Meta.DomainControllers.Tasks;
using Allabex.Meta.MonoViews.KSControls;
using Allabex.Meta.Views;
using Allabex.Meta.Views.Events;
using Allabex.Meta.Views.Events.Base;

namespace Allabex.Meta.MonoViews.UI
{
    /// <summary>
    /// Представление администратора сертификатов
    /// </summary>
    public partial class AdministrationCertificateView : NestedFormView, IAdministrationCertificateView, IGridForm
    {

        #region Поля

        /// <summary>
        /// Имя соответствующей панели инструментов
        /// </summary>
        private const string ToolbarName = "AdminCert";
        /// <summary>
        /// Логин администратора сервера
        /// </summary>
        private string m_userName;
        /// <summary>
        /// Пароль администратора сервера
        /// </summary>
        private string m_userPassword;
        /// <summary>
        /// Панели инструментов формы
        /// </summary>
        private Toolbar m_toolbar;

        #endregion

        #region Свойства

        /// <summary>
        /// Грид формы
        /// </summary>
        protected MonoGridControl UltraGrid
        {
            // Every grid helper below works on the designer grid through this property, typed as
            // the base MonoGridControl.
            get { return ksGrid21; }
        }

        /// <summary>
        /// Менеджер тулбаров формы
        /// </summary>
        public virtual ToolbarsManager Toolbar
        {
            // The Closing handler detaches ToolClick through this property, so an override must
            // return the same manager that Configure subscribed to.
            get { return utmCertificate; }
        }

        #endregion

        #region Конструкторы

        /// <summary>
        /// Создает экземпляр класса <see cref="AdministrationCertificateView"/>.
        /// </summary>
        public AdministrationCertificateView()
        {
            AutoScaleMode = AutoScaleMode.None;
            InitializeComponent();
            // Scaling and font setup run after InitializeComponent, so the controls it creates
            // already exist when they are adjusted.
            FormUtils.ScaleForm(this);
            FormUtils.SetPlatformSpecificFont(this);

            // The icon is built from the image resource named "modes" rather than loaded from an
            // icon file.
            Icon = ResourceProvider.LoadIconFromImage("modes");
        }

        #endregion

        #region Методы

        #region View

        /// <summary>
        /// Выводит объект результата в форму
        /// </summary>
        /// <param name="viewState">Состояние представления</param>
        public override void Draw(IViewState viewState)
        {
            // Configure must run before PrepareForm: PrepareForm hooks AfterRowActivate, whose
            // handler calls EnableTools, and EnableTools needs the m_toolbar that Configure
            // creates.
            Text = "Администрирование сертификатов";
            base.Draw(viewState);
            Configure();

            PrepareForm((AdministrationCertificateOutcome)OutcomeInfo.Outcome);

            // The handler attached here removes the grid, combo and toolbar subscriptions when the
            // form closes.
            Closing += AdministrationCertificateView_Closing;
        }


        /// <summary>
        /// Выводит форму на экран
        /// </summary>
        /// <param name="viewState">Состояние представления</param>
        public override void ShowView(IViewState viewState)
        {
            // LoadProfile runs after base.ShowView, so a stored credential pair replaces the
            // defaults that Configure set during Draw.
            base.ShowView(viewState);
            LoadProfile();
            AdministrationCertificateOutcome outcome = (AdministrationCertificateOutcome)OutcomeInfo.Outcome;

            ErrorConnect(outcome);
        }

        /// <summary>
        /// Ошибка подключения.
        /// </summary>
        /// <param name="outcome">Исход.</param>
        protected void ErrorConnect(AdministrationCertificateOutcome outcome)
        {
            // With no HtmlResult nothing is shown. Codes 1 and 3 show HtmlBody in a warning box.
            // Code 2 asks for IIS credentials. Any other code, such as 0 or 4, shows HtmlCode in
            // the protocol form.
            if (outcome.HtmlResult != null)
            {
                switch (outcome.HtmlResult.Result)
                {
                    case 1:
                    case 3:
                        ChooseBox.Show(outcome.HtmlResult.HtmlBody, "Подключение к IIS", ChooseIcons.Warning);
                        break;
                    case 2:
                        // The current identifier supplies the IIS login and password that pre-fill
                        // the dialog.
                        AdministrationCertificateIdentifier identifier = (AdministrationCertificateIdentifier) OutcomeInfo.OutcomeIdentifier;

                        AdministrationCertificateLoginView ac = new AdministrationCertificateLoginView(false)
                                                                    {
                                                                        Login = identifier.IISUserName,
                                                                        Password = identifier.IISUserPassword,
                                                                        Text = "Подключение к IIS",
                                                                        Note = "Укажите имя и пароль учетной записи сервера, которой предоставлены права для настройки IIS"
                                                                    };


                        // If the dialog is cancelled, the outcome stays as it is and no reload is
                        // requested.
                        if (ac.ShowDialog(this) == MonoDialogResult.OK)
                        {

                            // The site argument is null, so the new identifier's SelectedSite is
                            // null and only the credentials change.
                            RefreshOutcome(null,ac.Login, ac.Password);

                        } 
                        break;
                    default:
                        // allowIgnoring is false, so the protocol form offers no ignore button,
                        // and the returned flag is not used here.
                        ShowProtocol("Сертификаты", outcome.HtmlResult, false);
                        break;
                }
            }
            
        }

        /// <summary>
        /// Действия при закрытии формы.
        /// </summary>
        /// <param name="sender">Отправитель.</param>
        /// <param name="e">Параметры события.</param>
        private void AdministrationCertificateView_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Each of these four handlers is attached once per Configure, PrepareForm or
            // RefreshSites call; removing them here stops a closed form from reacting to toolbar,
            // grid or combo events.
            Toolbar.ToolClick -= Toolbar_ToolClick;
            UltraGrid.MouseClick -= UltraGrid_ClickCell;
            ksComboEditor21.ValueChanged -= ksComboEditor21_ValueChanged;
            UltraGrid.AfterRowActivate -= UltraGrid_AfterRowActivate;
        }
        #endregion

        /// <summary>
        /// Loads the grid layout and the saved server credentials after the base profile.
        /// </summary>
        protected override void LoadProfile()
        {
            base.LoadProfile();
            // The grid profile is keyed by the view's Name, and the key must be set before
            // ksGrid21.LoadProfile so that layout is looked up under it.
            ksGrid21.ProfileKey = Name;
            ksGrid21.LoadProfile();
            string[] logins = new Profile<string[]>().Get(AdministrationCertificateModel.CertNameProfile);
            // The stored value is used only when it is a two-element array ordered login then
            // password, the same order SaveLoginPass writes; otherwise the current values stay.
            if (logins!=null && logins.Length==2)
            {
                m_userName = logins[0];
                m_userPassword = logins[1];
            }
        }

        /// <summary>
        /// Writes the credentials and then the grid layout, under the ProfileKey that LoadProfile
        /// set.
        /// </summary>
        protected override void SaveProfile()
        {
            base.SaveProfile();
            SaveLoginPass();
            ksGrid21.SaveProfile();
        }

        /// <summary>
        /// Отображение формы
        /// </summary>
        /// <param name="outcome">Исход.</param>
        private void PrepareForm(AdministrationCertificateOutcome outcome)
        {

            // Maps data column names to header captions; CHECKED gets "M", and CERT_CN and CERT_O
            // share the same caption.
            Dictionary<string, string> visibleFields = new Dictionary<string, string> 
            {
                {"CHECKED", "M"},
                {"CERT_CN", "Наименование"},
                {"CERT_O", "Наименование"},
                {"DATE_BEGIN", "Начало"},
                {"DATE_END", "Конец"},
                {"SERIAL_NUMBER", "Серийный номер"},
                {"COMMENT", "Комментарий"},
                {"METABASEIIS", "Метабаза IIS"},
            };
            // At first draw only the first table of the outcome's DataSet is bound.
            PrepareForm(visibleFields, outcome.Data.Tables[0]);
        }

        private void PrepareForm(Dictionary<string, string> visibleFields, DataTable data)
        {
            // The data source is set first because the column loop and GridUtils work on the
            // columns the data creates.
            UltraGrid.DataSource = data;
            GridUtils.Configure(UltraGrid);
            foreach (MonoGridColumn col in UltraGrid.Columns)
            {
                // The match ignores case, so a header "checked" becomes "~CHK_checked"; the rename
                // happens before SetColumnPropertiesMultiBand applies the visibleFields captions.
                if (String.Compare(col.Header.Caption, "CHECKED", true) == 0)
                {
                    col.Header.Caption = "~CHK_" + col.Header.Caption;
                }
            }
            GridUtils.SetColumnPropertiesMultiBand(UltraGrid, false, true, visibleFields, true);

            GridUtils.PaintGrid(UltraGrid, null);
            // The handlers are attached only after the grid is bound and painted.
            UltraGrid.AfterRowActivate += UltraGrid_AfterRowActivate;
            UltraGrid.MouseClick += UltraGrid_ClickCell;



        }

        /// <summary>
        /// Событие при клике на строке грида сертификатов
        /// </summary>
        /// <param name="sender">Событие</param>
        /// <param name="e">Аргументы</param>
        private void UltraGrid_ClickCell(object sender, EventArgs e)
        {

        }
        /// <summary>
        /// Событие активации строки грида сертификатов
        /// </summary>
        /// <param name="sender">Грид</param>
        /// <param name="e">Аргументы</param>
        private void UltraGrid_AfterRowActivate(object sender, EventArgs e)
        {
            // Only an activated data row enables Edit, Delete and Block; activating another kind
            // of row leaves the buttons as they are.
            if (((MonoGridControl)sender).ActiveRow.IsDataRow)
            {
                EnableTools(true);
            }
            
        }

        /// <summary>
        /// Включает/Отключает кнопки
        /// </summary>
        /// <param name="use">Активность кнопок</param>
        private void EnableTools(bool use)
        {
            // Tool keys are ToolbarName, an underscore and the node code, for example
            // "AdminCert_btnEdit"; m_toolbar must already exist, as created by CreateToolbar.
            m_toolbar.Tools["AdminCert_btnEdit"].SharedProps.Enabled = use;
            m_toolbar.Tools["AdminCert_btnDelete"].SharedProps.Enabled = use;
            m_toolbar.Tools["AdminCert_btnBlock"].SharedProps.Enabled = use;
        }

        /// <summary>
        /// Событие начала загрузки формы
        /// </summary>
        /// <param name="sender">Событие</param>
        /// <param name="e">Аргументы</param>
        private void AdministrationCertificateView_Load(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Настройка визуальных компонент формы
        /// </summary>
        public override void Configure()
        {
            // The toolbar must be built before its tools are looked up by key; Edit, Delete and
            // Block start disabled until a data row is activated.
            CreateToolbar();
            m_toolbar.Tools["AdminCert_btnEdit"].SharedProps.Enabled = false;
            m_toolbar.Tools["AdminCert_btnDelete"].SharedProps.Enabled = false;
            m_toolbar.Tools["AdminCert_btnBlock"].SharedProps.Enabled = false;
            // These defaults stay in force unless LoadProfile later finds a stored credential
            // pair.
            m_userName = "ks_user";
            m_userPassword = "PASSWORD_PLACEHOLDER";
            // The manager is configured again after CreateToolbar, which already configured it
            // before adding the new toolbar.
            ToolbarUtils.Configure(Toolbar);
            Toolbar.ToolClick += Toolbar_ToolClick;
            AdministrationCertificateOutcome outcome = (AdministrationCertificateOutcome) OutcomeInfo.Outcome;
            // DropDownList limits the choice to the site items filled in by RefreshSites.
            ksComboEditor21.DropDownStyle = MonoDropDownStyle.DropDownList;
            // RefreshSites fills the combo and attaches ValueChanged only after setting the
            // initial value.
            RefreshSites(outcome);
            if (CustomSettings<SystemSettings, PlatformConfigSection>.Config.UseAppServer)
            {
                UriBuilder uriBuilder = new UriBuilder(CustomSettings<SystemSettings, PlatformConfigSection>.Config.AppServer);
                ksTextBox21.Text = string.Format("{0}{1}{2}",
                                                 uriBuilder.Scheme,
                                                 Uri.SchemeDelimiter,
                                                 uriBuilder.Host);
            }
            // Adding from a file needs a selected site, so the button is disabled when none is
            // set.
            if (String.IsNullOrEmpty(outcome.SelectedSite))
            {
                m_toolbar.Tools["AdminCert_btnAddFromFile"].SharedProps.Enabled = false;
            }


        }
        /// <summary>
        /// Создает панель инструментов формы
        /// </summary>
        private void CreateToolbar()
        {
            // переконфигурирование
            ToolbarUtils.Configure(utmCertificate);


            // основные узлы

            ITree<INavigationItem> tree = NodeTree<INavigationItem>.Provider.NewTree();

            // добавить нов. серт. из файла
            tree.AddChild(CreateNodeTool("btnAddFromFile", "Новый сертификат из файла", "folder_open", null, false));
            // Редактирование
            tree.AddChild(CreateNodeTool("btnEdit", "Редактировать сертификат", "edit", null, false));
            // Удаление
            tree.AddChild(CreateNodeTool("btnDelete", "Удалить сертификат", "delete", null, false));
            //Перемещение
            tree.AddChild(CreateNodeTool("btnMove", "Переместить сертификат", "export", null, false));

            
            //блокировка
            INode<INavigationItem> block = tree.AddChild(CreateNodeTool("btnBlock", "Заблокировать пользователя", "lock_y", null, true));
            // This popup sub-item carries the btnBlock parent code; ToolClick handles its code
            // together with btnBlock.
            ToolbarNode lockTool = CreateNodeTool("btnUnblock~2", "Заблокировать пользователя", "lock_y", "btnBlock", false);
            // The Enable flag from CreateNodeTool is cleared and Marked is set instead.
            lockTool.Mask &= ~AccessMask.Enable;
            lockTool.Mask |= AccessMask.Marked;
            block.AddChild(lockTool);
            // Unblock has no image; clicking it raises Operation in UnBlock mode.
            block.AddChild(CreateNodeTool("btnUnblock", "Разблокировать пользователя", null, "btnBlock", false));


            // системные кнопки
            tree.AddChild(NodeSeparator());

            // кнопки отметок
            ToolbarExtender.AddMarkButtons(tree);

            // Both separators use the code "SL1" from NodeSeparator.
            tree.AddChild(NodeSeparator());

            // обновить
            tree.AddChild(CreateNodeTool("btnRefresh", "Обновить", "refresh", null, false));
            // настройка
            tree.AddChild(CreateNodeTool("btnProperty", "Настройка", "settings", null, false));

            // отключение тулбара с задачами
            utmCertificate.Toolbars[0].Visible = false;

            // построение тулбара из дерева
            m_toolbar = MonoToolbarsBuilder.AddToolbar(
                utmCertificate, tree, ToolbarName);

            
        }



        /// <summary>
        /// Создает узел разделителя тулбара 
        /// </summary>
        /// <returns>Узел разделителя тулбара</returns>
        private ToolbarNode NodeSeparator()
        {
            // A separator has an empty parent code, no access flags and the TaskSeparator style.
            return new ToolbarNode
                       {
                           Code = "SL1",
                           ParentCode = string.Empty,
                           Mask = AccessMask.None,
                           NodeStyle = UINodeStyle.TaskSeparator
                       };
        }

        /// <summary>
        /// Создает узел тулбара
        /// </summary>
        /// <param name="code">Код узла</param>
        /// <param name="caption">Имя узла</param>
        /// <param name="image">Иконка узла</param>
        /// <param name="parentCode">Код родительского узла</param>
        /// <param name="popup">Признак того, является ли узел popup</param>
        /// <returns>Узел тулбара</returns>
        private ToolbarNode CreateNodeTool(string code, string caption, string image, string parentCode, bool popup)
        {
            // Every node created here gets the Enable flag and the same PluginName; popup selects
            // TaskPopup, otherwise TaskButton.
            return new ToolbarNode
            {
                Code = code,
                ParentCode = parentCode,
                Name = caption,
                PluginNameWeb = string.Empty,
                PluginName = "11",
                Image = image,
                Mask = AccessMask.Enable,
                NodeStyle = popup ? UINodeStyle.TaskPopup : UINodeStyle.TaskButton
            };

        }

        /// <summary>
        /// Обработчик нажатий на элементы тулбара
        /// </summary>
        /// <param name="sender">Инициатор события</param>
        /// <param name="e">Аргументы события</param>
        private void Toolbar_ToolClick(object sender, ToolClickEventArgs e)
        {
            // Stripping the prefix turns a key such as "AdminCert_btnRefresh" into "btnRefresh".
            // node is null when the tool's Tag is not a navigation node.
            string toolName = (e.Tool).Key.Replace(ToolbarName + "_", "");
            INode<INavigationItem> node = Toolbar.Tools[e.Tool.Key].Tag as INode<INavigationItem>;
            switch (toolName)
            {
                case "btnAddFromFile":
                    AddFromFile();
                    break;
                case "btnEdit":
                    {
                        // Only checked rows count, and the dialog is filled from the first one's
                        // USERNAME and PASSWORD; with none checked nothing happens.
                        var rows = GridUtils.GetCheckedDataRows(UltraGrid, "CHECKED");
                        if (rows.Count==0) break;
                        string login = rows[0]["USERNAME"].ToString();
                        string pass = rows[0]["PASSWORD"].ToString();
                        AdministrationCertificateLoginView ac = new AdministrationCertificateLoginView(true){Login = login, Password = pass};
                        if (ac.ShowDialog(this) == MonoDialogResult.OK)
                        {
                            if (m_userName != ac.Login || m_userPassword!=ac.Password)
                            {
                            }
                        }
                        break;
                    }
                case "btnDelete":
                    {
                        var rows = GridUtils.GetCheckedDataRows(UltraGrid, "CHECKED");
                        if (rows.Count>0)
                        {
                            // The message uses the singular noun for exactly one checked row and
                            // the plural for more.
                            if (ChooseBox.Show(string.Format("Вы действительно хотите удалить {0}?",(rows.Count==1?"сертификат":"сертификаты")), "Удаление", ChooseBoxButtons.YesNoCancel,
                                               ChooseIcons.Question) == ChooseBoxDialogResult.No)
                                break;
                        }

                        break;
                    }
                case "btnMove":
                    {
                        var rows = GridUtils.GetCheckedDataRows(UltraGrid, "CHECKED");
                        if (rows.Count == 0) break;

                        break;
                    }
                case "btnBlock":
                case "btnUnblock~2":
                    {
                        var rows = GridUtils.GetCheckedDataRows(UltraGrid, "CHECKED");
                        break;
                    }

                case ("btnUnblock"):
                    {
                        var rows = GridUtils.GetCheckedDataRows(UltraGrid, "CHECKED");
                        // Operation is raised only when a listener exists; it carries the outcome
                        // info, UnBlock mode, the checked rows and the combo's raw site value.
                        if (Operation != null)
                        {
                            Operation(this, new AdministrationCertificateEventArgs(
                                                OutcomeInfo,
                                                CertificateMode.UnBlock)
                                                {
                                                    List = rows,
                                                    Site = (string)ksComboEditor21.Value
                                                }
                                );
                        }
                    }

                    break;
                // действия кнопок отметок
                case ("btnCheck"):
                    // The mark buttons check or uncheck rows through GridUtils, the same call
                    // CheckGrid uses.
                    GridUtils.CheckGrid(UltraGrid, CheckingMode.Check);
                    break;
                case ("btnUncheck"):
                    GridUtils.CheckGrid(UltraGrid, CheckingMode.Uncheck);
                    break;
                //Обновление
                case ("btnRefresh"):
                    {
                        // Refresh keeps the combo's current site and the identifier's IIS
                        // credentials.
                        AdministrationCertificateIdentifier recordInfoIdentifier = (AdministrationCertificateIdentifier)OutcomeInfo.OutcomeIdentifier;
                        RefreshOutcome((string)ksComboEditor21.Value, recordInfoIdentifier.IISUserName,recordInfoIdentifier.IISUserPassword);
                        break;
                    }
                //Настройка
                case ("btnProperty"):
                    {
                        // The dialog edits the credentials kept by this form; they are saved to
                        // the profile only when the login or password changed.
                        AdministrationCertificateLoginView ac = new AdministrationCertificateLoginView(true) { Login = m_userName, Password = m_userPassword };
                        if (ac.ShowDialog(this) == MonoDialogResult.OK)
                        {
                            if (m_userName != ac.Login || m_userPassword != ac.Password)
                            {
                                m_userName = ac.Login;
                                m_userPassword = ac.Password;
                                SaveLoginPass();
                            }
                        }

                        break;
                    }
                default:
                    // Any other tool runs the task registered under its node's PluginName; a tool
                    // without a node tag does nothing.
                    if (node != null)
                    {
                        TaskProvider.Tasks[node.Data.PluginName].Execute(this);

                    }
                    break;
            }


        }

        /// <summary>
        /// Stores the pair as a two-element array, login then password, under CertNameProfile, the
        /// key LoadProfile reads.
        /// </summary>
        private void SaveLoginPass()
        {
            Profile<string[]> profile = new Profile<string[]>();

            profile.Add(AdministrationCertificateModel.CertNameProfile, new[] { m_userName, m_userPassword });
        }

        /// <summary>
        /// Добавление нового сертификата из файла.
        /// </summary>
        private void AddFromFile()
        {
            // The file filter lists only .cer files.
            OpenFileDialog dialog = new OpenFileDialog{Filter = "Сертификаты | *.cer", DefaultExt = "cer"};
            if (dialog.ShowDialog(this) == MonoDialogResult.OK && dialog.FileNames.Length>0)
            {
                
            }

        }

        #endregion

        #region IAdministrationCertificateView

        /// <summary>
        /// Событие Операции
        /// </summary>
        public event EventHandler<AdministrationCertificateEventArgs> Operation;

        /// <summary>
        /// On an active server the grid is rebound, the active row is restored by index and the
        /// tools are re-enabled; otherwise the grid is rebound, the tools are disabled and the
        /// error is reported.
        /// </summary>
        public override void RefreshView(IViewState viewState)
        {
            base.RefreshView(viewState);
            AdministrationCertificateOutcome outcome = (AdministrationCertificateOutcome)OutcomeInfo.Outcome;
            if (outcome.ActiveServer)
            {
                // Add-from-file is disabled first and enabled again below only when a site is
                // selected.
                m_toolbar.Tools["AdminCert_btnAddFromFile"].SharedProps.Enabled = false;
                // Holds -1 when no row is active, which skips the restore below.
                int prevActiveRowIndex = UltraGrid.ActiveRow == null ? -1 : UltraGrid.ActiveRow.Index;

                // обновление грида
                UltraGrid.DataSource = outcome.Data;

                // установка активной записи
                if (prevActiveRowIndex >= 0 && UltraGrid.Rows.Count > prevActiveRowIndex)
                {
                    // The row is restored by position, not by key: an old index of 5 is restored
                    // only if the new data has at least six rows.
                    UltraGrid.ActiveRow = UltraGrid.Rows[prevActiveRowIndex];
                }

                if (!String.IsNullOrEmpty(outcome.SelectedSite))
                {
                    m_toolbar.Tools["AdminCert_btnAddFromFile"].SharedProps.Enabled = true;
                }

                GridUtils.PaintGrid(UltraGrid, null);
                // Here Edit, Delete and Block are enabled whether or not a data row is active.
                EnableTools(true);
                // Refilling the sites also sets the combo to the outcome's SelectedSite without
                // raising ValueChanged.
                RefreshSites(outcome);
                AdministrationCertificateIdentifier identifier = (AdministrationCertificateIdentifier)OutcomeInfo.OutcomeIdentifier;
                // Stores the identifier's host, IIS credentials and directory through CertTasks
                // after a successful load.
                CertTasks.SetIISProfile(identifier.Host, identifier.IISUserName,identifier.IISUserPassword,
                    identifier.Dir);

            }
            else
            {
                // Without an active server the grid still takes the outcome's data before the
                // connection result is shown.
                UltraGrid.DataSource = outcome.Data;
                EnableTools(false);
                ErrorConnect(outcome);
            }

        }

        private void RefreshSites(AdministrationCertificateOutcome outcome)
        {
            // ValueChanged is detached so that setting Value below does not call RefreshOutcome
            // and request another reload.
            ksComboEditor21.ValueChanged -= ksComboEditor21_ValueChanged;
            // With Sites null the old items stay; each item's value is the raw site name, and only
            // the current site's display text gets the suffix, so with sites A and B and current B
            // the list shows "A" and "B (текущий)".
            if (outcome.Sites != null)
            {
                ksComboEditor21.Items.Clear();
                foreach (var site in outcome.Sites)
                {
                    ksComboEditor21.Items.Add(site,
                                              (site == outcome.CurrentSite)
                                                  ? site + " (текущий)"
                                                  : site);
                }
            }
            // The value is set even when Sites is null.
            ksComboEditor21.Value = outcome.SelectedSite;
            ksComboEditor21.ValueChanged += ksComboEditor21_ValueChanged;

        }

        /// <summary>
        /// Показывает протокол.
        /// </summary>
        /// <param name="caption">Заголовок.</param>
        /// <param name="htmlResult">Результат HTML.</param>
        /// <param name="allowIgnoring">Признак, есть ли кнопка игнорирования.</param>
        /// <returns>Результат закрытия формы. <b>false</b> если нажата кнопка игнорирования.</returns>
        public bool ShowProtocol(string caption, HtmlResult htmlResult, bool allowIgnoring)
        {
            // An empty or null caption falls back to "Отчет"; the using block disposes the form
            // after it closes.
            using (HtmlForm form = new HtmlForm(string.IsNullOrEmpty(caption) ? "Отчет" : caption, htmlResult.HtmlCode, allowIgnoring))
            {
                MonoDialogResult result = form.ShowDialog(this);
                // Returns false only when the form closes with Ignore; every other result returns
                // true.
                return result != MonoDialogResult.Ignore;
            }
        }

        /// <summary>
        /// Returns login and password in that order on OK, and null on any other result.
        /// </summary>
        public string[] ShowLogin(string login, string password)
        {
            AdministrationCertificateLoginView ac = new AdministrationCertificateLoginView(false)
            {
                Login = login,
                Password = password,
                Text = "Подключение к IIS",
                Note = "Укажите имя и пароль учетной записи сервера, которой предоставлены права для настройки IIS"
            };
            if (ac.ShowDialog(this) == MonoDialogResult.OK)
                return new[] { ac.Login, ac.Password };
            return null;
        }

        #endregion

        private void ksGrid21_Load(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// A site change reloads the outcome for the new site with the identifier's current IIS
        /// credentials.
        /// </summary>
        private void ksComboEditor21_ValueChanged(object sender, EventArgs e)
        {
            AdministrationCertificateIdentifier recordInfoIdentifier = (AdministrationCertificateIdentifier)OutcomeInfo.OutcomeIdentifier;
            RefreshOutcome((string) ksComboEditor21.Value,recordInfoIdentifier.IISUserName, recordInfoIdentifier.IISUserPassword);
        }
        /// <summary>
        /// Builds a new identifier that takes the site and credentials from the arguments and sets
        /// GetSites to true; AppServer, AppServerName, Port, Host and Dir are copied from the
        /// current identifier, and CurrentSite from the current outcome.
        /// </summary>
        private void RefreshOutcome(string selectedSite, string login, string password)
        {
            FireViewEvent(
                            new ReloadingViewEventArgs(
                                OutcomeInfo,
                                new AdministrationCertificateIdentifier()
                                {
                                    SelectedSite = selectedSite,
                                    IISUserName = login,
                                    IISUserPassword = password,
                                    AppServer = ((AdministrationCertificateIdentifier)OutcomeInfo.OutcomeIdentifier).AppServer,
                                    AppServerName = ((AdministrationCertificateIdentifier)OutcomeInfo.OutcomeIdentifier).AppServerName,
                                    Port = ((AdministrationCertificateIdentifier)OutcomeInfo.OutcomeIdentifier).Port,
                                    GetSites = true,
                                    CurrentSite = ((AdministrationCertificateOutcome)OutcomeInfo.Outcome).CurrentSite,
                                    Host = ((AdministrationCertificateIdentifier) OutcomeInfo.OutcomeIdentifier).Host,
                                    Dir = ((AdministrationCertificateIdentifier) OutcomeInfo.OutcomeIdentifier).Dir
                                },
                                null
                            )
                         );
        }

        #region Implementation of IGridForm

        /// <summary>
        /// Checks or unchecks grid rows in the given mode, as the mark buttons do.
        /// </summary>
        public void CheckGrid(CheckingMode mode)
        {
            GridUtils.CheckGrid(UltraGrid,mode);
        }

        #endregion
    }

}
