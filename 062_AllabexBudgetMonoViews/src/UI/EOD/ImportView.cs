/*
 * Import dialog: the user picks a folder or files, the view raises events that start, continue,
 * check or break the import, and the handler drives status text, progress, button states and tab
 * switches back through the public methods. Draw must run before the other members: it creates the
 * status host, adds the hidden "_Cancel" button that FogImportView and UnFogImportView toggle, and
 * saves the base title that SetStatus prefixes with a percentage. Status polling is one-shot:
 * StartTimer enables the timer, and its tick disables it again and raises CheckImportStatus, so
 * each further check needs another StartTimer call. Methods that touch controls from other threads
 * pass their work to the main-thread context with a blocking Send. The m_import flag is cleared by
 * SetStatusStartImport and set by cancelling or by "Принять другой"; while it is set, SetStatus
 * stops writing progress into the host.
 */
using System;
using System.Collections.Generic;
using System.Timers;
using System.Drawing;
using System.Threading;
using Allabex.Core.MonoControls;
using Allabex.Core.MonoControls.Dialogs;
using Allabex.Core.MonoControls.Misc;
using Allabex.Core.MonoControls.MonoGtkEditors;
using Allabex.Core.MonoControls.MonoWinTabControl;
using Allabex.Core.MonoControls.ToolBar;
using Allabex.Core.ResourceProvider;
using Allabex.Core.Views.Events.EOD;
using Allabex.Core.Views.ViewStates;
using Allabex.Core.Views.UI;
using Allabex.Core.Views.Abstract.HostContainer;
using static Allabex.Core.Multithreading.SynchronizationContexts;
using Allabex.Core.Plugins;
using Allabex.Core.Tasks;
using Allabex.Core.Exceptions;
using Allabex.Core.MonoViews.Abstract.MonoHostContainer;
using Allabex.Core.MonoViews.Abstract.ButtonCollection;
using Allabex.Core.Views.Events;
using Allabex.Core.MonoViews.Controls;
using Allabex.Core.MonoViews.UI.Abstract;
using Allabex.Core.MonoViews.Utils;
using Allabex.Meta.MonoViews;
using Allabex.Meta.MonoViews.KSControls;

namespace Allabex.Budget.MonoViews.UI.EOD
{
    /// <summary>
    /// Вид приема
    /// </summary>
    public class ImportView : NestedFormViewScaledByFont, IImportView
    {
        #region Поля
        /// <summary>
        /// Фильтр "все файлы"
        /// </summary>
        protected const string ALL_FILES = "Все файлы (*.*)|*.*";

        /// <summary>
        /// Created in Draw and handed out by HContainer; it stays null until Draw has run, so
        /// HContainer must not be read before that.
        /// </summary>
        private MonoHostContainer m_hostContainer;
        /// <summary>
        /// Saved in Draw before any percentage is added, so SetStatus rebuilds the title from it
        /// each time: after 40 and then 50 the title is "50% " plus this text, not "50% 40% ...".
        /// </summary>
        private string m_titleView;
        /// <summary>
        /// While true, SetStatus only restores the plain title and leaves the host text alone; set
        /// on cancel or a new import and cleared by SetStatusStartImport.
        /// </summary>
        private bool m_import;

        private MonoLabel labelPath;
        private MonoButton buttonImport;
        private MonoButton buttonClose;
        private MonoCheckEditor checkBoxShowList;
        private ToolbarsManager ultraToolbarsManager1;
        private KSPanel BaseForm_Fill_Panel;
        private ToolbarsDockArea _BaseForm_Toolbars_Dock_Area_Left;
        private ToolbarsDockArea _BaseForm_Toolbars_Dock_Area_Right;
        private ToolbarsDockArea _BaseForm_Toolbars_Dock_Area_Top;
        private ToolbarsDockArea _BaseForm_Toolbars_Dock_Area_Bottom;
        private MonoTabControl MonoTabControl1;
        private MonoTabSharedControlsPage MonoTabSharedControlsPage1;
        private MonoTabPageControl MonoTabPageControl1;
        private MonoTabPageControl MonoTabPageControl2;
        private KSPanel ksPanel1;
        private MonoTabPageControl MonoTabPageControl3;
        private MonoButton ultraButtonNext;
        private MonoButton ultraButtonNewImport;
        private KSPanel ksPanel2;
        private KSFileChooser2 ksFileChooser;
        private MonoToolTipManager ultraToolTipManager;
        /// <summary>
        /// No SynchronizingObject is set, so Elapsed runs on a thread-pool thread; the handlers it
        /// reaches must marshal any UI access, as SetStatus and the other Send-based methods do.
        /// </summary>
        private System.Timers.Timer timerCheckStatus;
        private MonoGroupBox ultraGroupBox1;
        private MonoTableLayoutPanel tableLayoutPanel1;
        private MonoTableLayoutPanel tableLayoutPanel2;
        private MonoGroupBox ultraGroupBox2;
        private System.ComponentModel.IContainer components = null;
        #endregion // Поля

        #region Конструкторы
        /// <summary>
        /// Конструктор класса
        /// </summary>
        public ImportView()
        {
            // Builds the controls, tabs and toolbar; toolbar images, the checkbox binding and the
            // status host are set up later, in Draw.
            InitializeComponent();
            Icon = ResourceProvider.LoadIconFromImage("import");
        }
        #endregion // Конструкторы

        #region События
        /// <summary>
        /// Запуск приема
        /// </summary>
        public event ViewEventHandler<IImportView, StartImportEventArgs> ImportStart;
        /// <summary>
        /// Продолжение приема
        /// </summary>
        public event ViewEventHandler<IImportView, EventArgs> ContinueImport;
        /// <summary>
        /// Проверка статуса приема
        /// </summary>
        public event ViewEventHandler<IImportView, EventArgs> CheckImportStatus;
        /// <summary>
        /// Прерывание приема
        /// </summary>
        public event ViewEventHandler<IImportView, EventArgs> BreakImport;
        /// <summary>
        /// Настройки приема
        /// </summary>
        public event ViewEventHandler<IImportView, EventArgs> SettingImport;
        /// <summary>
        /// Журнал обмена текущего сеанса
        /// </summary>
        public event ViewEventHandler<IImportView, EventArgs> SysInfoLastImport;
        /// <summary>
        /// Журнал обмена
        /// </summary>
        public event ViewEventHandler<IImportView, EventLogEodEventArgs> SysInfoImport;
        #endregion // События

        #region Свойства
        /// <summary>
        /// Список файлов приема
        /// </summary>
        public List<string> FileNames
        {
            // Filled by Import in file mode, with every path trimmed; folder mode leaves it
            // unchanged.
            get;
            set;
        }
        /// <summary>
        /// Закладка отображения
        /// </summary>
        public bool ShowList
        {
            // Bound to the checkbox in Draw and passed as the second argument of
            // StartImportEventArgs when ImportStart is raised.
            get;
            set;
        }

        /// <summary>
        /// Разрешить выбор файлов для приема (иначе - выбор папки с файлами)
        /// </summary>
        public bool AllowSelectFiles
        {
            // Chooses the branch in Import: false checks the chooser text as an existing
            // directory, true opens a file dialog.
            get;
            set;
        }

        /// <summary>
        /// Фильтр выбора файлов для приема
        /// </summary>
        public string FileFilter
        {
            // If assigning this to the dialog's Filter throws, Import falls back to ALL_FILES.
            get;
            set;
        }
        /// <summary>
        /// Заголовок диалога
        /// </summary>
        public string Title { get { return Text; } set { Text = value; } }

        /// <summary>
        /// Путь по умолчанию
        /// </summary>
        public string DefaultPath { get { return ksFileChooser.Text; } set { ksFileChooser.Text = value; ksFileChooser.InitialDirectory = value; } }

        /// <summary>
        /// Журнал обмена
        /// </summary>
        public string HtmlText
        {
            get;
            set;
        }
        #endregion // Свойства

        #region Методы

        /// <summary>
        /// Each read re-hosts the same m_hostContainer in ksPanel1: the panel is emptied, the
        /// container is reset, fogged and unfogged, and then added back, so callers get a cleared
        /// status area. The setter ignores its value.
        /// </summary>
        public IHostContainer HContainer
        {
            get
            {
                //контейнер для статусов
                ksPanel1.Controls.Clear();
                m_hostContainer.Reset();
                m_hostContainer.Fog();
                m_hostContainer.Unfog();
                ksPanel1.Controls.Add(m_hostContainer);
                return m_hostContainer;
            }
            set
            {
            }
        }
        #region Overriden

        /// <summary>
        /// Отрисовка вида
        /// </summary>
        /// <param name="viewState">объект, хранящий состояние вида</param>
        public override void Draw(IViewState viewState)
        {
            //состояние элементов на тулбарах
            ToolbarUtils.Configure(ultraToolbarsManager1);
            // These keys must match the tools created in InitializeComponent, and Toolbars[0] is
            // the only toolbar added there.
            ultraToolbarsManager1.Toolbars[0].Tools["ButtonToolSettings"].Image = ResourceProvider.LoadImage("settings");
            ultraToolbarsManager1.Toolbars[0].Tools["PopupControlContainerToolSysInfo"].Image = ResourceProvider.LoadImage("sysinfo");

            //отобразить закладку со списком или полем выбора файла
            checkBoxShowList.DataBindings.Add("Checked", this, "ShowList");

            // The chooser takes DefaultPath as its value and its start folder, and it is switched
            // to folder mode here, although InitializeComponent leaves it as a file chooser.
            ksFileChooser.Value = DefaultPath;
            ksFileChooser.UseAsFolderChooser = true;

            ksFileChooser.Initialize(ultraToolTipManager, false);
            ksFileChooser.InitialDirectory = DefaultPath;

            //контейнер для статусов
            m_hostContainer = new MonoHostContainer
            {
                Dock = MonoDockStyle.Fill,
                DefaultText = "Загрузка данных...",
                Text = "Загрузка данных...",
                ButtonsVisible = true
            };
            // Saved before any progress prefix is added; SetStatus and cancelling both restore the
            // title from it.
            m_titleView = Title;
            //кнопка прерывания приема
            if (this.HostContainer != null)
            {
                // The hidden "_Cancel" button is added only when a host exists; FogImportView and
                // UnFogImportView look it up by key on the same host.
                ButtonCollection _buttons = ((MonoHostContainer)this.HostContainer).Buttons;
                ButtonWrapper buttonWrapper = new ButtonWrapper();
                buttonWrapper.Key = "_Cancel";
                buttonWrapper.Text = "Отмена";
                buttonWrapper.Visible = false;
                _buttons.Add(buttonWrapper);
            }
            // Draw always opens on the file-selection tab with the other tabs hidden.
            ShowTabPage("files");
            // Without OutcomeInfo the view shows itself modally; otherwise the base class draws
            // it.
            if (this.OutcomeInfo == null)
            {
                ShowDialog();
            }
            else
            {
                base.Draw(viewState);
            }
        }
        
        public override void Configure()
        {
        }

        /// <summary>
        /// Вызов плагин в глваном потоке, несмотря на то, что хост и так находится в главном потоке
        /// (отдельная задача)
        /// </summary>
        /// <param name="name">название плагина</param>
        /// <param name="args">аргументы плагина</param>
        /// <returns>возвращаемое плагином значение</returns>
        public object CallPluginMainThread(string name, Dictionary<string, object> args)
        {
            // Send blocks until the delegate has finished on the main thread, so result is
            // assigned before the return below reads it.
            object result = null;
            MainThreadSynchronizationContext.Send(delegate (object obj) {
                try
                {
                    // The task key is the part of name before the first '@': "load@x" looks up
                    // task "load". A TaskNotFoundException sends the full name on to
                    // PluginHandler.
                    string sname = name.Substring(0, name.IndexOf('@'));
                    result = TaskProvider.Tasks[sname].Execute(args);
                }
                catch (TaskNotFoundException)
                {
                    result = PluginHandler.Execute(name,
                        delegate(string arg)
                        {
                            // The argument resolver returns null for a key missing from args
                            // instead of throwing.
                            if (!args.ContainsKey(arg))
                                return null;
                            return args[arg];
                        }, null);
                }
            }, null);
            return result;
        }

        #endregion

        #region отображение Html лога (перенаправление с лога строки состояния на вкладку)
        /// <summary>
        /// Отображение Html лога при приеме по логу строки состояния
        /// </summary>
        /// <param name="log"></param>
        public void ShowHtmlLog(string log)
        {
            // Switches to the "protocol" tab, running the switch on the main thread.
            MainThreadSynchronizationContext.Send(delegate(object e) { ShowTabPage("protocol"); }, null);
        }
        #endregion
        #endregion

        #region Реализация интерфейса IImportView
        /// <summary>
        /// Отобразить вкладку
        /// </summary>
        /// <param name="tabName"></param>
        public void ShowTabPage(string tabName)
        {
            // Activates the requested tab, then hides every tab with a different key, so only that
            // tab stays visible.
            MonoTabControl1.ActiveTab = MonoTabControl1.Tabs[tabName];
            foreach (MonoTab t in MonoTabControl1.Tabs)
            {
                t.Visible = t.Key == tabName;
            }
        }
        /// <summary>
        /// Установить строку состояния 
        /// </summary>
        /// <param name="text">сообщение</param>
        /// <param name="progress">прогресс выполнения приема</param>
        public void SetStatus(string text, int progress)
        {
            // The delegate runs on the main thread and the caller waits, so a timer or worker
            // thread can report progress.
            MainThreadSynchronizationContext.Send(delegate(object e)
            {
                if (!m_import)
                {
                    // A negative progress means text only. ("Reading", -1) shows "Reading" with
                    // the plain title; ("Reading", 40) shows "Reading\n40%" and titles the window
                    // "40% " plus the saved title.
                    if (progress < 0)
                    {
                        ((MonoHostContainer)this.HostContainer).Text = text;
                        Title = m_titleView;
                    }
                    else
                    {
                        ((MonoHostContainer)this.HostContainer).Text = text + "\n" + progress + "%";
                        Title = progress + "% " + m_titleView;
                    }
                }
                else
                {
                    // After a cancel or a new import, only the title is reset, so late progress
                    // reports do not overwrite the host text.
                    Title = m_titleView;
                }
            }, null);
        }
        /// <summary>
        /// Cтрока состояния перед импортом
        /// </summary>
        public void SetStatusStartImport()
        {
            // Locks the toolbar and the start buttons and unlocks Next. ButtonCancelClick treats a
            // disabled buttonImport as the sign that an import is running.
            MainThreadSynchronizationContext.Send(delegate(object e)
            {
                //запрет доступа к кнопкам вида
                this.ultraToolbarsManager1.Enabled = false;
                this.buttonImport.Enabled = false;
                this.ultraButtonNewImport.Enabled = false;
                this.ultraButtonNext.Enabled = true;
                m_import = false;
                // Clearing the host text drops the previous run's message before the new run
                // reports.
                if (this.HostContainer != null)
                {
                    ((MonoHostContainer)this.HostContainer).Text = "";
                }
            }, null);
        }
        /// <summary>
        /// Строка состояния после импорта
        /// </summary>
        public void SetStatusFinishImport()
        {
            // Unlocks what SetStatusStartImport locked, except Next, which stays as the last call
            // left it.
            MainThreadSynchronizationContext.Send(delegate(object e)
            {
                //разрешить доступ к кнопкам вида
                this.ultraToolbarsManager1.Enabled = true;
                this.buttonImport.Enabled = true;
                this.ultraButtonNewImport.Enabled = true;
            }, null);
        }
        /// <summary>
        /// Показывает, что процесс приема занят 
        /// </summary>
        public void FogImportView()
        {
            // The IsFogged guard keeps CancelImport subscribed at most once. While busy, the
            // "_Cancel" button takes the place of the standard "CANCEL".
            if (this.HostContainer != null && !this.HostContainer.IsFogged)
            {
                MonoHostContainer hc = (MonoHostContainer)this.HostContainer;
                hc.Buttons["CANCEL"].Visible = false;
                hc.Buttons["_Cancel"].Visible = true;
                hc.ButtonsVisible = true;
                hc.ButtonClick += this.CancelImport;
                hc.Fog();
                hc.StartAnimation();
            }
        }
        /// <summary>
        /// Процесс приема закончен
        /// </summary>
        public void UnFogImportView()
        {
            // Mirrors FogImportView in reverse: it stops the animation, restores the buttons and
            // unsubscribes CancelImport, and does this only when the host is fogged.
            if (this.HostContainer != null && this.HostContainer.IsFogged)
            {
                MonoHostContainer hc = (MonoHostContainer)this.HostContainer;
                hc.StopAnimation();
                hc.Unfog();
                hc.Buttons["_Cancel"].Visible = false;
                hc.Buttons["CANCEL"].Visible = true;
                hc.ButtonsVisible = false;
                hc.ButtonClick -= this.CancelImport;

            }
        }
        /// <summary>
        /// Стартует внутрений таймер для мониторинга статуса фоновой задачи
        /// </summary>
        public void StartTimer()
        {
            // Starts one status check; TimerCheckStatusTick disables the timer again before
            // raising CheckImportStatus.
            timerCheckStatus.Enabled = true;
        }
        /// <summary>
        /// Сделать доступность для кнопки перехода к следующему шагу переходной процедуры
        /// </summary>
        /// <param name="value"></param>
        public void UltraButtonNextEnabled(bool value)
        {
            // Lets the handler unlock Next when a step is waiting; clicking Next locks it again.
            ultraButtonNext.Enabled = value;
        }
        #endregion
        #region Обработчики
        /// <summary>
        /// Прерывание приема
        /// </summary>
        public void CancelImport(object sender, ButtonEventArgs e)
        {
            // The as-cast skips hiding the button when the host is not a MonoHostContainer, but
            // BreakImport is still raised.
            MonoHostContainer hc = this.HostContainer as MonoHostContainer;
            if (hc != null)
                hc.Buttons["_Cancel"].Visible = false;

            // m_import is set only after BreakImport returns, so status written inside the handler
            // still shows, and later SetStatus calls only restore the title.
            BreakImport(this, new EventArgs());
            m_import = true;
        }

        /// <summary>
        /// нажатие кнопки "Отменить"
        /// </summary>
        private void ButtonCancelClick(object sender, EventArgs e)
        {
            // buttonImport is disabled only between SetStatusStartImport and
            // SetStatusFinishImport, so the click breaks a running import and otherwise does
            // nothing.
            if (!buttonImport.Enabled)
            {
                BreakImport(this, new EventArgs());
                m_import = true;
            }
        }
        /// <summary>
        /// Нажатие кнопки "Продолжить"
        /// </summary>
        private void UltraButtonNextClick(object sender, EventArgs e)
        {
            // Next disables itself after raising ContinueImport, which blocks a repeat click until
            // UltraButtonNextEnabled or SetStatusStartImport enables it.
            ContinueImport(this, new EventArgs());
            ultraButtonNext.Enabled = false;
        }
        /// <summary>
        /// Нажатие кнопки "Принять другой"
        /// </summary>
        private void UltraButtonNewImportClick(object sender, EventArgs e)
        {
            // Setting the flag stops further progress text from the previous run before the view
            // returns to the file-selection tab.
            m_import = true;
            ShowTabPage("files");
        }

        /// <summary>
        /// Пользователь хочет запустить процесс импорта
        /// </summary>
        private void ButtonImportClick(object sender, EventArgs e)
        {
            Import();
        }
        private void Import()
        {
            // Folder mode: if the chooser text is not an existing directory, the chooser is opened
            // once; if the path is still not a directory, the import is dropped.
            if (!AllowSelectFiles)
            {
                if (!System.IO.Directory.Exists(ksFileChooser.Text))
                    ksFileChooser.ButtonFileClick();
                if (!System.IO.Directory.Exists(ksFileChooser.Text))
                    return;
            }
            else
            {
                OpenFileDialog openFileDialog = new OpenFileDialog { InitialDirectory = ksFileChooser.Text };
                try
                {
                    // FileFilter comes from outside and can be rejected by the dialog, which is
                    // why the fallback exists.
                    openFileDialog.Filter = FileFilter;
                }
                catch (Exception)
                {
                    openFileDialog.Filter = ALL_FILES;
                }
                // A cancelled dialog returns before FileNames is touched, so the previous
                // selection is kept.
                if (openFileDialog.ShowDialog() != MonoDialogResult.OK)
                    return;
                FileNames = new List<string>(openFileDialog.FileNames);
                // Each selected path is trimmed in place, so the list passed on holds no
                // surrounding whitespace.
                for (int i = 0; i < FileNames.Count; i++)
                {
                    //иначе не работает на линуксе ^^
                    FileNames[i] = FileNames[i].Trim();
                }
                // ImportStart is raised only in file mode with an OutcomeInfo, and always with
                // false as its third argument.
                if (this.OutcomeInfo != null)
                {
                    ImportStart(this, new StartImportEventArgs(this.FileNames, this.ShowList, false));
                }
            }
            // In modal use (no OutcomeInfo), the result leaves as a "SELECT" view event carrying
            // FileNames, in both folder and file mode.
            if (this.OutcomeInfo == null)
            {
                base.FireViewEvent(new ViewEventArgs2("SELECT", new object[] { this.FileNames }));
            }
        }
        #region Панель
        /// <summary>
        /// Пользователь совершает какие-либо действия с панелью
        /// </summary>
        private void UltraToolbarsManager1ToolClick(object sender, ToolClickEventArgs e)
        {
            // Keys are the tool keys given in InitializeComponent.
            switch (e.Tool.Key)
            {
                case "ButtonToolSettings":
                    SettingImport(this, new EventArgs());
                    break;
                // Clicking the popup itself acts like its "Текущий сеанс" item.
                case "PopupControlContainerToolSysInfo":
                case "ButtonToolSysInfoCurrent":
                    SysInfoLastImport(this, new EventArgs());
                    break;
                // "За день" and "Все события" differ only in the number passed to
                // EventLogEodEventArgs.
                case "ButtonToolSysInfoDaily":
                    SysInfoImport(this, new EventLogEodEventArgs(3));
                    break;
                case "ButtonToolSysInfoAll":
                    SysInfoImport(this, new EventLogEodEventArgs(1));
                    break;
                // This key has no action.
                case "ButtonToolSysInfoManualy":
                    break;
            }
        }
        #endregion

        //обновить индикацию статуса
        private void TimerCheckStatusTick(object sender, EventArgs e)
        {
            //отключить таймер
            timerCheckStatus.Enabled = false;
            //проверить статус процесса приема
            if (CheckImportStatus != null)
                CheckImportStatus(this, e);
        }
        #endregion

        #region Код конструктора формы
        /// <summary>
        /// Освобождение ресурсов
        /// </summary>
        /// <param name="disposing">освобождать ли управляемые ресурсы</param>
        protected override void Dispose(bool disposing)
        {
            // components owns the toolbar manager created with it, so disposing it also releases
            // the toolbars.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Инициализация элементов формы
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            MonoTab tabFiles = new MonoTab();
            MonoTab tabDocuments = new MonoTab();
            MonoTab tabProtocol = new MonoTab();
            Toolbar ultraToolbar1 = new Toolbar("UltraToolbar1");
            ButtonTool buttonToolSettings = new ButtonTool("ButtonToolSettings");
            PopupMenuTool popupMenuToolSysInfo = new PopupMenuTool("PopupControlContainerToolSysInfo");
            ButtonTool buttonToolSysInfoCurrent = new ButtonTool("ButtonToolSysInfoCurrent");
            ButtonTool buttonToolSysInfoDaily = new ButtonTool("ButtonToolSysInfoDaily");
            ButtonTool buttonToolSysInfoAll = new ButtonTool("ButtonToolSysInfoAll");
            this.MonoTabPageControl3 = new MonoTabPageControl();
            this.ksFileChooser = new KSFileChooser2();
            this.checkBoxShowList = new MonoCheckEditor();
            this.labelPath = new MonoLabel();
            this.buttonImport = new MonoButton();
            this.MonoTabPageControl2 = new MonoTabPageControl();
            this.tableLayoutPanel1 = new MonoTableLayoutPanel();
            this.ksPanel1 = new KSPanel();
            this.ultraGroupBox1 = new MonoGroupBox();
            this.ultraButtonNext = new MonoButton();
            this.buttonClose = new MonoButton();
            this.MonoTabPageControl1 = new MonoTabPageControl();
            this.ksPanel2 = new KSPanel();
            this.tableLayoutPanel2 = new MonoTableLayoutPanel();
            this.ultraGroupBox2 = new MonoGroupBox();
            this.ultraButtonNewImport = new MonoButton();
            this.BaseForm_Fill_Panel = new KSPanel();
            this.MonoTabControl1 = new MonoTabControl();
            this.MonoTabSharedControlsPage1 = new MonoTabSharedControlsPage();
            this._BaseForm_Toolbars_Dock_Area_Left = new ToolbarsDockArea();
            this.ultraToolbarsManager1 = new ToolbarsManager(this.components);
            this._BaseForm_Toolbars_Dock_Area_Right = new ToolbarsDockArea();
            this._BaseForm_Toolbars_Dock_Area_Top = new ToolbarsDockArea();
            this._BaseForm_Toolbars_Dock_Area_Bottom = new ToolbarsDockArea();
            this.timerCheckStatus = new System.Timers.Timer();
            // 
            // MonoTabPageControl3
            // 
            this.MonoTabPageControl3.Controls.Add(this.ksFileChooser);
            this.MonoTabPageControl3.Controls.Add(this.checkBoxShowList);
            this.MonoTabPageControl3.Controls.Add(this.labelPath);
            this.MonoTabPageControl3.Controls.Add(this.buttonImport);
            this.MonoTabPageControl3.Location = new Point(-10000, -10000);
            this.MonoTabPageControl3.Name = "MonoTabPageControl3";
            this.MonoTabPageControl3.Size = new Size(519, 342);
            // 
            // ksFileChooser
            // 
            this.ksFileChooser.AllowEmpty = false;
            this.ksFileChooser.AltVisible = false;
            this.ksFileChooser.Anchor = MonoAnchorStyles.Top | MonoAnchorStyles.Left | MonoAnchorStyles.Right;
            this.ksFileChooser.DictionaryEnabled = false;
            this.ksFileChooser.DictionaryName = null;
            this.ksFileChooser.DisableChangeBackColor = false;
            this.ksFileChooser.DoNotShowSelectForm = false;
            this.ksFileChooser.InitialDirectory = null;
            this.ksFileChooser.KSControls = null;
            this.ksFileChooser.LabelControl = null;
            this.ksFileChooser.Location = new Point(152, 15);
            this.ksFileChooser.Name = "ksFileChooser";
            this.ksFileChooser.OutcomeInfo = null;
            this.ksFileChooser.ProfileKey = null;
            this.ksFileChooser.RealSelectionStart = 0;
            this.ksFileChooser.SaveTextInProfile = false;
            this.ksFileChooser.Schema = null;
            this.ksFileChooser.Size = new Size(358, 21);
            this.ksFileChooser.TabIndex = 9;
            this.ksFileChooser.Text = "c:\\";
            this.ksFileChooser.UltraToolTipManager = null;
            this.ksFileChooser.UseAsFolderChooser = false;
            this.ksFileChooser.VisibleFields = null;
            // 
            // checkBoxShowList
            // 
            this.checkBoxShowList.AutoSize = true;
            this.checkBoxShowList.Location = new Point(11, 45);
            this.checkBoxShowList.Name = "checkBoxShowList";
            this.checkBoxShowList.Size = new Size(185, 17);
            this.checkBoxShowList.TabIndex = 8;
            this.checkBoxShowList.Text = "Отбор документов для приема";
            // 
            // labelPath
            // 
            this.labelPath.BackColor = Color.Transparent;
            this.labelPath.AutoSize = true;
            this.labelPath.Location = new Point(11, 18);
            this.labelPath.Name = "labelPath";
            this.labelPath.Size = new Size(129, 14);
            this.labelPath.TabIndex = 0;
            this.labelPath.Text = "Путь к файлам приёма:";
            // 
            // buttonImport
            // 
            this.buttonImport.Anchor = MonoAnchorStyles.Top | MonoAnchorStyles.Right;
            this.buttonImport.Location = new Point(407, 41);
            this.buttonImport.Name = "buttonImport";
            this.buttonImport.Size = new Size(103, 23);
            this.buttonImport.TabIndex = 3;
            this.buttonImport.Text = "Выбрать файлы";
            this.buttonImport.Click += new EventHandler(this.ButtonImportClick);
            // 
            // MonoTabPageControl2
            // 
            this.MonoTabPageControl2.Controls.Add(this.tableLayoutPanel1);
            this.MonoTabPageControl2.Location = new Point(2, 24);
            this.MonoTabPageControl2.Name = "MonoTabPageControl2";
            this.MonoTabPageControl2.Size = new Size(519, 317);
            // 
            // ksPanel1
            // 
            this.ksPanel1.AutoScroll = false;
            this.ksPanel1.Dock = MonoDockStyle.Fill;
            this.ksPanel1.Location = new Point(0, 0);
            this.ksPanel1.Margin = new MonoPadding(0);
            this.ksPanel1.Name = "ksPanel1";
            this.ksPanel1.Size = new Size(519, 287);
            this.ksPanel1.TabIndex = 0;
            // 
            // ultraGroupBox1
            // 
            this.ultraGroupBox1.BorderStyle = MonoGroupBoxBorderStyle.None;
            this.ultraGroupBox1.Controls.Add(this.ultraButtonNext);
            this.ultraGroupBox1.Controls.Add(this.buttonClose);
            this.ultraGroupBox1.Dock = MonoDockStyle.Fill;
            this.ultraGroupBox1.Location = new Point(0, 287);
            this.ultraGroupBox1.Margin = new MonoPadding(0);
            this.ultraGroupBox1.Name = "ultraGroupBox1";
            this.ultraGroupBox1.Size = new Size(519, 30);
            this.ultraGroupBox1.TabIndex = 12;
            // 
            // ultraButtonNext
            // 
            this.ultraButtonNext.AutoSize = true;
            this.ultraButtonNext.Location = new Point(362, 5);
            this.ultraButtonNext.Name = "ultraButtonNext";
            this.ultraButtonNext.Size = new Size(80, 24);
            this.ultraButtonNext.TabIndex = 10;
            this.ultraButtonNext.Text = "Продолжить";
            this.ultraButtonNext.Click += new EventHandler(this.UltraButtonNextClick);
            // 
            // buttonClose
            // 
            this.buttonClose.AutoSize = true;
            this.buttonClose.Location = new Point(447, 5);
            this.buttonClose.Name = "buttonClose";
            this.buttonClose.Size = new Size(66, 24);
            this.buttonClose.TabIndex = 4;
            this.buttonClose.Text = "Отменить";
            this.buttonClose.Click += new EventHandler(this.ButtonCancelClick);
            // 
            // MonoTabPageControl1
            // 
            this.MonoTabPageControl1.Controls.Add(this.ksPanel2);
            this.MonoTabPageControl1.Location = new Point(-10000, -10000);
            this.MonoTabPageControl1.Name = "MonoTabPageControl1";
            this.MonoTabPageControl1.Size = new Size(519, 342);
            // 
            // ksPanel2
            // 
            this.ksPanel2.AutoScroll = false;
            this.ksPanel2.Dock = MonoDockStyle.Fill;
            this.ksPanel2.Location = new Point(0, 0);
            this.ksPanel2.Name = "ksPanel2";
            this.ksPanel2.Size = new Size(519, 342);
            this.ksPanel2.TabIndex = 0;
            // 
            // ultraGroupBox2
            // 
            this.ultraGroupBox2.BorderStyle = MonoGroupBoxBorderStyle.None;
            this.ultraGroupBox2.Controls.Add(this.ultraButtonNewImport);
            this.ultraGroupBox2.Dock = MonoDockStyle.Fill;
            this.ultraGroupBox2.Location = new Point(0, 312);
            this.ultraGroupBox2.Margin = new MonoPadding(0);
            this.ultraGroupBox2.Name = "ultraGroupBox2";
            this.ultraGroupBox2.Size = new Size(519, 30);
            this.ultraGroupBox2.TabIndex = 6;
            // 
            // ultraButtonNewImport
            // 
            this.ultraButtonNewImport.Anchor = MonoAnchorStyles.Bottom | MonoAnchorStyles.Right;
            this.ultraButtonNewImport.AutoSize = true;
            this.ultraButtonNewImport.Location = new Point(416, 5);
            this.ultraButtonNewImport.Name = "ultraButtonNewImport";
            this.ultraButtonNewImport.Size = new Size(97, 24);
            this.ultraButtonNewImport.TabIndex = 1;
            this.ultraButtonNewImport.Text = "Принять другой";
            this.ultraButtonNewImport.Click += new EventHandler(this.UltraButtonNewImportClick);
            // 
            // BaseForm_Fill_Panel
            // 
            this.BaseForm_Fill_Panel.AutoScroll = false;
            this.BaseForm_Fill_Panel.Controls.Add(this.MonoTabControl1);
            this.BaseForm_Fill_Panel.Cursor = MonoCursors.Default;
            this.BaseForm_Fill_Panel.Dock = MonoDockStyle.Fill;
            this.BaseForm_Fill_Panel.Location = new Point(0, 52);
            this.BaseForm_Fill_Panel.Name = "BaseForm_Fill_Panel";
            this.BaseForm_Fill_Panel.Size = new Size(523, 343);
            this.BaseForm_Fill_Panel.TabIndex = 8;
            // 
            // MonoTabControl1
            // 
            this.MonoTabControl1.Controls.Add(this.MonoTabSharedControlsPage1);
            this.MonoTabControl1.Controls.Add(this.MonoTabPageControl1);
            this.MonoTabControl1.Controls.Add(this.MonoTabPageControl2);
            this.MonoTabControl1.Controls.Add(this.MonoTabPageControl3);
            this.MonoTabControl1.Dock = MonoDockStyle.Fill;
            this.MonoTabControl1.Location = new Point(0, 0);
            this.MonoTabControl1.Name = "MonoTabControl1";
            this.MonoTabControl1.SharedControlsPage = this.MonoTabSharedControlsPage1;
            this.MonoTabControl1.Size = new Size(523, 343);
            this.MonoTabControl1.TabIndex = 9;
            tabFiles.Key = "files";
            tabFiles.TabPage = this.MonoTabPageControl3;
            tabFiles.Text = "Выбор файла";
            tabDocuments.Key = "documents";
            tabDocuments.TabPage = this.MonoTabPageControl2;
            tabDocuments.Text = "Принимаемые документы";
            tabProtocol.Key = "protocol";
            tabProtocol.TabPage = this.MonoTabPageControl1;
            tabProtocol.Text = "Журнал обмена";
            this.MonoTabControl1.Tabs.AddRange(new MonoTab[] { tabFiles, tabDocuments, tabProtocol });
            // 
            // MonoTabSharedControlsPage1
            // 
            this.MonoTabSharedControlsPage1.Location = new Point(-10000, -10000);
            this.MonoTabSharedControlsPage1.Name = "MonoTabSharedControlsPage1";
            this.MonoTabSharedControlsPage1.Size = new Size(519, 317);
            // 
            // ultraToolbarsManager1
            // 
            this.ultraToolbarsManager1.Toolbars.Add(ultraToolbar1);
            this.ultraToolbarsManager1.Toolbars["UltraToolbar1"].Tools.AddRange(new ToolBase[] { buttonToolSettings, popupMenuToolSysInfo });
            buttonToolSettings.SharedProps.Caption = "Настройки";
            popupMenuToolSysInfo.DropDownArrowStyle = DropDownArrowStyle.Segmented;
            popupMenuToolSysInfo.SharedProps.Caption = "Журнал обмена";
            popupMenuToolSysInfo.Tools.AddRange(new ToolBase[] { buttonToolSysInfoCurrent, buttonToolSysInfoDaily, buttonToolSysInfoAll });
            buttonToolSysInfoCurrent.SharedProps.Caption = "Текущий сеанс";
            buttonToolSysInfoCurrent.SharedProps.ToolTipText = "Текущий сеанс";
            buttonToolSysInfoDaily.SharedProps.Caption = "За день";
            buttonToolSysInfoDaily.SharedProps.ToolTipText = "За день";
            buttonToolSysInfoAll.SharedProps.Caption = "Все события";
            buttonToolSysInfoAll.SharedProps.ToolTipText = "Все события";
            this.ultraToolbarsManager1.ToolClick += new ToolClickEventHandler(this.UltraToolbarsManager1ToolClick);
            // 
            // _BaseForm_Toolbars_Dock_Area_Left
            // 
            this._BaseForm_Toolbars_Dock_Area_Left.DockedPosition = DockedPosition.Left;
            this._BaseForm_Toolbars_Dock_Area_Left.ForeColor = SystemColors.ControlText;
            this._BaseForm_Toolbars_Dock_Area_Left.Location = new Point(0, 52);
            this._BaseForm_Toolbars_Dock_Area_Left.Name = "_BaseForm_Toolbars_Dock_Area_Left";
            this._BaseForm_Toolbars_Dock_Area_Left.ToolbarsManager = this.ultraToolbarsManager1;
            // 
            // _BaseForm_Toolbars_Dock_Area_Right
            // 
            this._BaseForm_Toolbars_Dock_Area_Right.DockedPosition = DockedPosition.Right;
            this._BaseForm_Toolbars_Dock_Area_Right.ForeColor = SystemColors.ControlText;
            this._BaseForm_Toolbars_Dock_Area_Right.Location = new Point(523, 52);
            this._BaseForm_Toolbars_Dock_Area_Right.Name = "_BaseForm_Toolbars_Dock_Area_Right";
            this._BaseForm_Toolbars_Dock_Area_Right.ToolbarsManager = this.ultraToolbarsManager1;
            // 
            // _BaseForm_Toolbars_Dock_Area_Top
            // 
            this._BaseForm_Toolbars_Dock_Area_Top.DockedPosition = DockedPosition.Top;
            this._BaseForm_Toolbars_Dock_Area_Top.ForeColor = SystemColors.ControlText;
            this._BaseForm_Toolbars_Dock_Area_Top.Location = new Point(0, 0);
            this._BaseForm_Toolbars_Dock_Area_Top.Name = "_BaseForm_Toolbars_Dock_Area_Top";
            this._BaseForm_Toolbars_Dock_Area_Top.ToolbarsManager = this.ultraToolbarsManager1;
            // 
            // _BaseForm_Toolbars_Dock_Area_Bottom
            // 
            this._BaseForm_Toolbars_Dock_Area_Bottom.DockedPosition = DockedPosition.Bottom;
            this._BaseForm_Toolbars_Dock_Area_Bottom.ForeColor = SystemColors.ControlText;
            this._BaseForm_Toolbars_Dock_Area_Bottom.Location = new Point(0, 395);
            this._BaseForm_Toolbars_Dock_Area_Bottom.Name = "_BaseForm_Toolbars_Dock_Area_Bottom";
            this._BaseForm_Toolbars_Dock_Area_Bottom.ToolbarsManager = this.ultraToolbarsManager1;
            // 
            // timerCheckStatus
            // 
            this.timerCheckStatus.Elapsed += new ElapsedEventHandler(this.TimerCheckStatusTick);
            // 
            // ImportView
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Size = new Size(523, 395);
            this.Controls.Add(this.BaseForm_Fill_Panel);
            this.Controls.Add(this._BaseForm_Toolbars_Dock_Area_Left);
            this.Controls.Add(this._BaseForm_Toolbars_Dock_Area_Right);
            this.Controls.Add(this._BaseForm_Toolbars_Dock_Area_Bottom);
            this.Controls.Add(this._BaseForm_Toolbars_Dock_Area_Top);
            this.Name = "ImportView";
            this.Text = "Приём";
        }
        #endregion // Код конструктора формы
    }
}
