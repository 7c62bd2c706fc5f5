/*
 * A modal dialog for choosing between the current database connection and another server with its
 * own credentials. Open loads the saved server names, fills the combo, copies the incoming
 * settings into the editors and shows the form. On OK it remembers the typed server and writes it
 * and the credentials back into the passed ConnectionSettings. The change handlers and
 * SetControlsState keep the enabled state of the editors and the OK button in step with the radio
 * choice, the Windows authentication box and the typed text, and keep m_server in sync.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Drawing;
using System.Linq;
using System.Security.Principal;

using Allabex.ApplicationUpdate.Mono;
using Allabex.Core.Configuration;
using Allabex.Core.Data;
using Allabex.Core.DomainControllers;
using Allabex.Core.DomainModels;
using Allabex.Core.DomainObjects;
using Allabex.Core.DomainObjects.LocalItems;
using Allabex.Core.MonoControls;
using Allabex.Core.MonoControls.Misc;
using Allabex.Core.MonoViews.Properties;
using Allabex.Core.MonoViews.Utils;
using Allabex.Core.ResourceProvider;
using Allabex.Core.Views.Abstract.ViewContext;
using Allabex.Core.Views.Events;
using Allabex.Core.Views.Events.EventHandlers;
using Allabex.Core.Views.UI.SqlAdmin;
using Allabex.DbClient;
using MonoGtkEditors = Allabex.Core.MonoControls.MonoGtkEditors;


namespace Allabex.Core.MonoViews.UI.SqlAdmin
{
    /// <summary>
    /// SelectServerView
    /// </summary>
    public class SelectServerView : MonoForm, ISelectServerView
    {
        private const int MAX_DROP_DOWN_ITEMS = 10; // максимальное количество элементов в раскрывающемся списке серверов
        /// <summary>
        /// The change handlers compare combo text with this string and ITEM_SEPARATOR, so that
        /// picking these pseudo-items does not replace the server remembered in m_server.
        /// </summary>
        private const string ITEM_FOR_SERVER_LOAD = "Определить список серверов..."; // элемент для активизации загрузки списка серверов
        private const string ITEM_SEPARATOR = "-------------------------------------------------------------------------"; // элемент - разделитель в списке серверов (все варианты в наборе)

        /// <summary>
        /// Created and loaded anew by each Open call. SetServerItems reads it, and Open adds the
        /// chosen server to it and saves it, so SetServerItems must not run before Open has loaded
        /// it.
        /// </summary>
        private LocalDbServers m_localServers = null;
        /// <summary>
        /// The last real server name typed or picked. Open copies it, not the combo text, into
        /// ConnectionSettings.Server.
        /// </summary>
        private string m_server;

        #region Реализация интерфейса IView

        private IOutcomeInfo m_outcomeInfo;
        private ViewContext m_viewContext;
        private bool m_isInitialized;

        /// <summary>
        /// Событие вызова callback-обработчика
        /// </summary>
        public event ViewEH CallHandler;

        /// <summary>
        /// Исходящий контейнер данных
        /// </summary>
        public IOutcomeInfo OutcomeInfo
        {
            get { return this.m_outcomeInfo; }
            set { this.m_outcomeInfo = value; }
        }

        /// <summary>
        /// Контекст представления
        /// </summary>
        public ViewContext ViewContext
        {
            get { return this.m_viewContext; }
            set { this.m_viewContext = value; }
        }

        /// <summary>
        /// Флаг, что представление было проинициализированно
        /// </summary>
        public bool IsInitialized
        {
            get { return this.m_isInitialized; }
            set { this.m_isInitialized = value; }
        }

        #endregion

        #region Конструкторы

        /// <summary>
        /// ctor
        /// </summary>
        public SelectServerView()
        {
            AutoScaleMode = AutoScaleMode.None;
            InitializeComponent();

            FormUtils.ScaleForm(this);
            FormUtils.SetPlatformSpecificFont(this);

            this.Icon = ResourceProvider.ResourceProvider.LoadIconFromImage("server");
        }
        #endregion

        /// <summary>
        /// Maps the two radio items to a bool: index 0 ("текущий сервер") is true, and index 1
        /// ("другой сервер") or any other index is false.
        /// </summary>
        private bool UseLocalServer
        {
            get
            {
                return (ultraOptionSet.CheckedIndex == 0);
            }
            set
            {
                ultraOptionSet.CheckedIndex = (value ? 0 : 1);
            }
        }

        private void SetServerItems(DataSourceTypes dataSourceType )
        {
            cmbServer.MaxDropDownItems = MAX_DROP_DOWN_ITEMS;
            // формируем список серверов
            List<string> addedServers = m_localServers.GetItemsNames((int)dataSourceType);
            // если тип источника - SQL Server
            if (dataSourceType == DataSourceTypes.SqlServer)
            {
                // ToList makes a new list, so the sort and the appended pseudo-items go into this
                // copy only. For example, saved names ["srvB","srvA"] become ["srvA","srvB",
                // separator, load item], and no saved names give just [load item]. Other source
                // types show the names unsorted, with no extras.
                addedServers = addedServers.ToList();
                addedServers.Sort();
                if (addedServers.Count > 0)
                {
                    // если есть сохраненные в списке локального хранения
                    // элементы, то делаем разделитель
                    addedServers.Add(ITEM_SEPARATOR);
                }
                // добавляем элемент для активизации загрузки списка серверов
                addedServers.Add(ITEM_FOR_SERVER_LOAD);
            }
            cmbServer.Items.Clear();
            foreach (string item in addedServers)
            {
                cmbServer.Items.Add(item);
            }
        }

        /// <summary>
        /// Открытие представления для ввода параметров соединения (с выбором сервера)
        /// </summary>
        public bool Open(ConnectionSettings connection, ref bool useLocal)
        {
            // Precondition: connection is non-null and
            // ApplicationContext.Current.ConnectionSettings is set, since both are read without
            // checks below.
            m_localServers = (LocalDbServers)new LocalDbServers().Load();

            SetServerItems(connection.DataSourceType);

            // показываем параметры текущего соединения
            uteLocalServer.Text = string.Format("{0} - {1}", ApplicationContext.Current.ConnectionSettings.Server , ApplicationContext.Current.ConnectionSettings.DisplayedUserName);
            cmbServer.Text = m_server = connection.Server;
            uteUserName.Text = connection.UserName;
            utePassword.Text = connection.Password;
            uceNtlm.Checked = connection.IsNtlm;

            // Setting the radio choice and then calling SetControlsState explicitly fixes the
            // enabled states before showing. If connection.IsNtlm is true, SetControlsState
            // replaces the user name just filled from connection with the Windows account name and
            // clears the password.
            UseLocalServer = useLocal;
            SetControlsState();

            MonoDialogResult dialogResult = ShowDialog(CommonUI.MainForm);

            // On Cancel, connection and useLocal are left exactly as passed in.
            if (dialogResult != MonoDialogResult.OK)
                return false;

            useLocal = UseLocalServer;

            // When the current server is kept, only useLocal changes and connection is untouched.
            // Otherwise the server name is stored with the connection's data source type and saved
            // before the fields are copied.
            if (!useLocal)
            {
                // добавляем адрес выбранного пользователем сервера в список
                m_localServers.AddItem(new LocalDbServer
                {
                    Name = m_server,
                    DataSourceType = (int)connection.DataSourceType
                });
                m_localServers.Save();
               
                connection.Server = m_server;
                connection.UserName = uteUserName.Text;
                connection.Password = utePassword.Text;
                connection.IsNtlm = uceNtlm.Checked;
            }
            return true;
        }

        private void ultraOptionSet_ValueChanged(object sender, EventArgs e)
        {
            SetControlsState();
        }

        private void uteUserName_TextChanged(object sender, EventArgs e)
        {
            // && binds tighter than ||, so OK is on for the current server, or for another server
            // when a server name is present and either Windows authentication is on or a user name
            // is present. For example, other server, no Windows authentication, user "sa" and an
            // empty server give a disabled button.
            utbOK.Enabled = UseLocalServer || (uceNtlm.Checked || !string.IsNullOrEmpty(uteUserName.Text)) && !string.IsNullOrEmpty(cmbServer.Text);
        }

        private void cmbServer_TextChanged(object sender, EventArgs e)
        {
            utbOK.Enabled = UseLocalServer || (uceNtlm.Checked || !string.IsNullOrEmpty(uteUserName.Text)) && !string.IsNullOrEmpty(cmbServer.Text);
            // OK is updated before this check, so picking a pseudo-item still leaves OK enabled
            // because the combo text is non-empty. m_server then keeps its previous value.
            if (cmbServer.Text == ITEM_SEPARATOR || cmbServer.Text == ITEM_FOR_SERVER_LOAD)
            {
                return;
            }
            m_server = cmbServer.Text;
        }

        private void cmbServer_SelectionChanged(object sender, EventArgs e)
        {
            if (cmbServer.Text == ITEM_SEPARATOR)
                return;
            m_server = cmbServer.Text;
        }

        private void uceNtlm_CheckedChanged(object sender, EventArgs e)
        {
            SetControlsState();
        }

        private void SetControlsState()
        {
            cmbServer.Enabled = !UseLocalServer;
            // Windows authentication can be chosen only for another server, and only when the
            // SystemSettings configuration has UseAppServer off.
            uceNtlm.Enabled =   !UseLocalServer && 
                                !CustomSettings<SystemSettings, PlatformConfigSection>.Config.UseAppServer;
            uteUserName.Enabled = !UseLocalServer && !uceNtlm.Checked;
            utePassword.Enabled = !UseLocalServer && !uceNtlm.Checked;
            ultraLabel1.Enabled = !UseLocalServer && !uceNtlm.Checked;
            ultraLabel2.Enabled = !UseLocalServer && !uceNtlm.Checked;
            utbOK.Enabled = UseLocalServer || (uceNtlm.Checked || !string.IsNullOrEmpty(uteUserName.Text)) && !string.IsNullOrEmpty(cmbServer.Text);

            if (uceNtlm.Checked)
            {
                // если указали аутентификацию Windows, то сразу заполняем в качестве имени 
                // поле системного имени для удобства пользователя
                WindowsIdentity wi = WindowsIdentity.GetCurrent();
                // This runs on every radio or checkbox change while the box is checked, so any
                // user name or password typed earlier is overwritten. "/" is used when no Windows
                // identity is returned.
                uteUserName.Text = wi == null ? "/" : wi.Name;
                utePassword.Text = string.Empty;
            }
        }

        private void LoadServerList()
        {
        }

        
        #region Event related methods

        private void FireCallHandler(ViewEventArgs2 e)
        {
            if (this.CallHandler != null)
                this.CallHandler(this, e);
        }
        #endregion

        #region Методы, реализующие интерфейс IView

        /// <summary>
        /// Настройка контрола. Вызывается при старте формы
        /// </summary>
        public void Configure()
        {
        }

        /// <summary>
        /// Метод вызывается при старте формы,
        /// можно использовать для начальной инициализации элементов,
        /// получения данных для их заполнения и т.п.
        /// Нет параметров и возвращаемого значения
        /// </summary>
        public void Draw()
        {
        }
        #endregion

        /// <summary>
        /// Disposes the designer container only when called from Dispose(), not from a finalizer,
        /// then lets the base form release the rest.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// utbOK and utbCancel carry the DialogResult values that ShowDialog returns to Open.
        /// AcceptButton and CancelButton bind them to Enter and Escape.
        /// </summary>
        private void InitializeComponent()
        {
            utbOK = new MonoButton();
            utbCancel = new MonoButton();
            ksPanel1 = new Controls.KSPanel();
            ultraGroupBox1 = new MonoGroupBox();
            ultraOptionSet = new MonoGtkEditors.MonoOptionSet();
            ultraLabel2 = new MonoLabel();
            ultraLabel1 = new MonoLabel();
            utePassword = new MonoGtkEditors.MonoTextEditor();
            uteUserName = new MonoGtkEditors.MonoTextEditor();
            uteLocalServer = new MonoGtkEditors.MonoTextEditor();
            cmbServer = new MonoGtkEditors.MonoComboEditor();
            uceNtlm = new MonoGtkEditors.MonoCheckEditor();
            // 
            // utbOK
            // 
            utbOK.Anchor = MonoAnchorStyles.Bottom | MonoAnchorStyles.Right;
            utbOK.DialogResult = MonoDialogResult.OK;
            utbOK.Location = new System.Drawing.Point(285, 185);
            utbOK.Name = "utbOK";
            utbOK.Size = new System.Drawing.Size(75, 23);
            utbOK.TabIndex = 15;
            utbOK.Text = "ОК";
            // 
            // utbCancel
            // 
            utbCancel.Anchor = MonoAnchorStyles.Bottom | MonoAnchorStyles.Right;
            utbCancel.DialogResult = MonoDialogResult.Cancel;
            utbCancel.Location = new System.Drawing.Point(366, 185);
            utbCancel.Name = "utbCancel";
            utbCancel.Size = new System.Drawing.Size(75, 23);
            utbCancel.TabIndex = 16;
            utbCancel.Text = "Отмена";
            //
            // ksPanel1
            // 
            ksPanel1.AutoScroll = false;
            ksPanel1.Controls.Add(utbOK);
            ksPanel1.Controls.Add(utbCancel);
            ksPanel1.Controls.Add(ultraGroupBox1);
            ksPanel1.Dock = MonoDockStyle.Fill;
            ksPanel1.Location = new System.Drawing.Point(0, 0);
            ksPanel1.Name = "ksPanel1";
            ksPanel1.Size = new System.Drawing.Size(453, 220);
            ksPanel1.TabIndex = 0;
            // 
            // ultraGroupBox1
            // 
            ultraGroupBox1.Anchor = MonoAnchorStyles.Top | MonoAnchorStyles.Bottom
                        | MonoAnchorStyles.Left
                        | MonoAnchorStyles.Right;
            ultraGroupBox1.Controls.Add(uceNtlm);
            ultraGroupBox1.Controls.Add(cmbServer);
            ultraGroupBox1.Controls.Add(uteLocalServer);
            ultraGroupBox1.Controls.Add(ultraLabel2);
            ultraGroupBox1.Controls.Add(ultraLabel1);
            ultraGroupBox1.Controls.Add(utePassword);
            ultraGroupBox1.Controls.Add(uteUserName);
            ultraGroupBox1.Controls.Add(ultraOptionSet);
            
            ultraGroupBox1.Location = new System.Drawing.Point(12, 14);
            ultraGroupBox1.Name = "ultraGroupBox1";
            ultraGroupBox1.Size = new System.Drawing.Size(429, 165);
            ultraGroupBox1.TabIndex = 1;
            ultraGroupBox1.Text = "Выберите сервер баз данных:";
            // 
            // uceNtlm
            // 
            uceNtlm.AutoSize = true;
            uceNtlm.Location = new System.Drawing.Point(188, 134);
            uceNtlm.Name = "uceNtlm";
            uceNtlm.Size = new System.Drawing.Size(138, 17);
            uceNtlm.TabIndex = 8;
            uceNtlm.Text = "Аутентификация Windows";
            uceNtlm.CheckedChanged += new System.EventHandler(uceNtlm_CheckedChanged);
            // 
            // cmbServer
            // 
            cmbServer.Anchor = ((MonoAnchorStyles.Top | MonoAnchorStyles.Left) | MonoAnchorStyles.Right);
            cmbServer.Location = new System.Drawing.Point(135, 52);
            cmbServer.Name = "cmbServer";
            cmbServer.Size = new System.Drawing.Size(286, 21);
            cmbServer.TabIndex = 3;
            cmbServer.TextChanged += new System.EventHandler(cmbServer_TextChanged);
            cmbServer.AutoCompleteMode = MonoAutoCompleteMode.SuggestAppend;
            // 
            // uteLocalServer
            // 
            uteLocalServer.Anchor = ((MonoAnchorStyles.Top | MonoAnchorStyles.Left) | MonoAnchorStyles.Right);
            uteLocalServer.BackColor = System.Drawing.Color.Transparent;
            uteLocalServer.BackColor = System.Drawing.Color.Transparent;
            uteLocalServer.Location = new System.Drawing.Point(135, 23);
            uteLocalServer.Name = "uteLocalServer";
            uteLocalServer.ReadOnly = true;
            uteLocalServer.Size = new System.Drawing.Size(286, 21);
            uteLocalServer.TabIndex = 2;
            // 
            // ultraLabel2
            // 
            ultraLabel2.BackColor = System.Drawing.Color.Transparent;
            ultraLabel2.AutoSize = true;
            ultraLabel2.Location = new System.Drawing.Point(66, 111);
            ultraLabel2.Name = "ultraLabel2";
            ultraLabel2.Size = new System.Drawing.Size(47, 14);
            ultraLabel2.TabIndex = 7;
            ultraLabel2.Text = "Пароль:";
            // 
            // ultraLabel1
            // 
            ultraLabel1.BackColor = System.Drawing.Color.Transparent;
            ultraLabel1.AutoSize = true;
            ultraLabel1.Location = new System.Drawing.Point(66, 86);
            ultraLabel1.Name = "ultraLabel1";
            ultraLabel1.Size = new System.Drawing.Size(106, 14);
            ultraLabel1.TabIndex = 6;
            ultraLabel1.Text = "Имя пользователя:";
            // 
            // utePassword
            // 
            utePassword.Anchor = ((MonoAnchorStyles.Top | MonoAnchorStyles.Left) | MonoAnchorStyles.Right);
            utePassword.Location = new System.Drawing.Point(188, 107);
            utePassword.Name = "utePassword";
            utePassword.PasswordChar = '*';
            utePassword.Size = new System.Drawing.Size(233, 21);
            utePassword.TabIndex = 5;
            // 
            // uteUserName
            // 
            uteUserName.Anchor = ((MonoAnchorStyles.Top | MonoAnchorStyles.Left) | MonoAnchorStyles.Right);
            uteUserName.Location = new System.Drawing.Point(188, 82);
            uteUserName.Name = "uteUserName";
            uteUserName.Size = new System.Drawing.Size(233, 21);
            uteUserName.TabIndex = 4;
            uteUserName.TextChanged += new System.EventHandler(uteUserName_TextChanged);
            // 
            // ultraOptionSet
            // 
            ultraOptionSet.Anchor = (MonoAnchorStyles.Top | MonoAnchorStyles.Left) | MonoAnchorStyles.Right;
            ultraOptionSet.BackColor = System.Drawing.Color.Transparent;
            ultraOptionSet.BackColor = System.Drawing.Color.Transparent;
            ultraOptionSet.BackColorInternal = System.Drawing.Color.Transparent;
            ultraOptionSet.BorderStyle = MonoUIElementBorderStyle.None;
            MonoValueListItem valueListItem1 = new MonoValueListItem();
            MonoValueListItem valueListItem2 = new MonoValueListItem();
            valueListItem1.DataValue = "Default Item";
            valueListItem1.DisplayText =  "текущий сервер:";
            valueListItem2.DataValue = "ValueListItem1";
            valueListItem2.DisplayText = "другой сервер:";
            ultraOptionSet.Items.AddRange(new[] {
            valueListItem1,
            valueListItem2});
            ultraOptionSet.ItemSpacingVertical = 15;
            ultraOptionSet.Location = new System.Drawing.Point(15, 20);
            ultraOptionSet.Name = "ultraOptionSet";
            ultraOptionSet.Size = new System.Drawing.Size(414, 109);
            ultraOptionSet.TabIndex = 0;
            ultraOptionSet.TextIndentation = 1;
            ultraOptionSet.ValueChanged += new EventHandler(ultraOptionSet_ValueChanged);
            // 
            // SelectServerView
            // 
         
            AcceptButton = utbOK;
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            CancelButton = utbCancel;
            Size = new System.Drawing.Size(453, 220);
            Controls.Add(ksPanel1);
            FormBorderStyle = MonoFormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "SelectServerView";
            ShowInTaskbar = false;
            StartPosition = MonoFormStartPosition.CenterParent;
            Text = "Администрирование баз данных";
        }

        private Controls.KSPanel ksPanel1;
        private MonoGroupBox ultraGroupBox1;
        private MonoButton utbOK;
        private MonoButton utbCancel;
        private MonoGtkEditors.MonoOptionSet ultraOptionSet;
        private MonoLabel ultraLabel2;
        private MonoLabel ultraLabel1;
        private MonoGtkEditors.MonoTextEditor utePassword;
        private MonoGtkEditors.MonoTextEditor uteUserName;
        private MonoGtkEditors.MonoTextEditor uteLocalServer;
        private MonoGtkEditors.MonoComboEditor cmbServer;
        private MonoGtkEditors.MonoCheckEditor uceNtlm;
        private System.ComponentModel.IContainer components = null;

        #endregion
    }
}
