/*
 * A user control that edits where application updates come from: a web service, a database or a
 * folder of files. A combo box picks the source type, and its handler shows only the matching
 * panel. ReadControls builds a new ApplicationUpdateSource from the editors, and SetControls fills
 * the editors back from one. InitUpdateSettings must run after construction: it fills the combo,
 * hooks the panel switching and loads the source passed to the constructor. Each edit goes through
 * FireChanged, which sets IsDirty and raises Changed.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Threading;
using Allabex.ApplicationUpdate.Mono;
using Allabex.ApplicationUpdate.Mono.Components.AppUpdate;
using Allabex.Core.Configuration;
using Allabex.Core.MonoControls;
using Allabex.Core.MonoControls.Dialogs;
using Allabex.Core.MonoControls.Misc;
using Allabex.Core.MonoViews.UI;
using Allabex.Core.Utils;
using Allabex.WCF.Common;


namespace Allabex.Core.MonoViews.Controls
{
    public class UpdateSourceControl : MonoUserControl, ICanTrackModifications
    {
        /// <summary>
        /// Source handed to the constructor, or null from the parameterless one. InitUpdateSettings
        /// loads it into the editors, and OnUpdSourceSelectionChanged falls back to its type when
        /// nothing is selected.
        /// </summary>
        private readonly ApplicationUpdateSource m_applicationUpdateSource;
        private bool m_canChangeDatabaseProperties;
        private bool isDirty;
        private Allabex.Core.MonoControls.MonoPanel ugbUpdFileSource;
        private Allabex.Core.MonoControls.MonoLabel label4;
        private Allabex.Core.MonoControls.MonoPanel ugbUpdWebSource;
        private Allabex.Core.MonoControls.MonoLabel label22;
        private Allabex.Core.MonoControls.MonoLabel label21;
        private Allabex.Core.MonoControls.MonoLabel label20;
        private Allabex.Core.MonoControls.MonoLabel label19;
        private Allabex.Core.MonoControls.MonoLabel label1;
        private Allabex.Core.MonoControls.MonoGtkEditors.MonoNumericUpDown textUpdServerPort;
        private Allabex.Core.MonoControls.MonoGtkEditors.MonoNumericUpDown textUpdTimeout;
        private Allabex.Core.MonoControls.MonoTextBox textUpdServer;
        private Allabex.Core.MonoControls.Misc.MonoButton buttonOpen;
        private Allabex.Core.MonoControls.MonoTextBox textUpdFileSource;
        private Allabex.Core.MonoControls.MonoGtkEditors.MonoComboEditor cmbUpdSourceType;
        private Allabex.Core.MonoControls.MonoPanel ugbUpdDBSource;
        private Allabex.Core.MonoControls.MonoTextBox textDatabaseCatalog;
        private Allabex.Core.MonoControls.MonoTextBox textDatabaseServer;
        private Allabex.Core.MonoControls.MonoLabel label27;
        private Allabex.Core.MonoControls.MonoLabel label23;
        private Allabex.Core.MonoControls.MonoPanel updatePanel;
        /// <summary>
        /// Converts the AppUpdate with a cast and hands it to the ApplicationUpdateSource
        /// constructor.
        /// </summary>
        public UpdateSourceControl(AppUpdate appUpdateSource)
            : this((ApplicationUpdateSource) appUpdateSource)
        {}
        public ApplicationUpdateSource Source
        {
            get
            {
                // Each read builds a fresh object from the current editor values, so changes to
                // the returned object never reach the control.
                ApplicationUpdateSource source = ReadControls();
                return source;
            }
            set { SetControls(value); }
        }

        public bool CanChangeDatabaseProperties
        {
            get { return m_canChangeDatabaseProperties; }
            set { 
                m_canChangeDatabaseProperties = value;
                // Database fields are greyed as well as disabled when changes are not allowed.
                Color fontColor = value ? Color.Black : Color.Gray;
                // The null checks let this setter run even when the text boxes have not been
                // created yet.
                if (textDatabaseCatalog != null)
                {
                    textDatabaseCatalog.Enabled = value;
                    textDatabaseCatalog.ForeColor = fontColor;
                }
                if (textDatabaseServer != null)
                {
                    textDatabaseServer.Enabled = value;
                    textDatabaseServer.ForeColor = fontColor;
                }
            }
        }

        public bool IsDirty
        {
            get { return isDirty; }
            set { isDirty = value; }
        }

        public event EventHandler Changed;

        public UpdateSourceControl(ApplicationUpdateSource applicationUpdateSource)
        {
            m_applicationUpdateSource = applicationUpdateSource;
            InitializeComponent();
            // The web-service editors share the login view's Enter handler.
            textUpdServer.Enter += LoginView.Control_Enter;
            textUpdServerPort.Enter += LoginView.Control_Enter;
            textUpdTimeout.Enter += LoginView.Control_Enter;
        }

        private bool UseDbServer
        {
            // The database option is offered only when UpdAdminSpName is configured; this changes
            // both the combo items and how an index maps to a source type.
            get { return SystemSettings.Config.UpdAdminSpName != null; }
        }

        private UpdateSourceType SelectedUpdSourceType
        {
            get
            {
                if (!UseDbServer)
                {
                    // Without the database option the list is Web service, Folder, so index 1
                    // means FileServer rather than the enum's own value.
                    switch (cmbUpdSourceType.SelectedIndex)
                    {
                        case 0:
                            return UpdateSourceType.WebService;
                        case 1:
                            return UpdateSourceType.FileServer;
                    }
                }
                // With the database option the index is cast straight to the enum, so the list
                // order must match the numeric values of UpdateSourceType. Any other index,
                // including -1 for no selection, also falls through to this cast.
                return (UpdateSourceType)cmbUpdSourceType.SelectedIndex;
            }
            set
            {
                if (!UseDbServer)
                {
                    // Without the database option, a DBService source cannot be shown and lands on
                    // the web service entry at index 0.
                    switch (value)
                    {
                        case UpdateSourceType.FileServer:
                            cmbUpdSourceType.SelectedIndex = 1;
                            break;
                        default:
                            cmbUpdSourceType.SelectedIndex = 0;
                            break;
                    }
                }
                else
                {
                    cmbUpdSourceType.SelectedIndex = (int)value;
                }
            }
        }

        public UpdateSourceControl()
        {
            m_applicationUpdateSource = null;
            InitializeComponent();
            // CanChangeDatabaseProperties is still false here, so the database fields start
            // disabled.
            textDatabaseCatalog.Enabled = CanChangeDatabaseProperties;
            textDatabaseServer.Enabled = CanChangeDatabaseProperties;
        }

        public void InitUpdateSettings()
        {
            cmbUpdSourceType.Items.Clear();
            // Replaces the designer's three items with the list matching UseDbServer.
            cmbUpdSourceType.Items.AddRange(!UseDbServer ? new object[] { "Веб-сервис", "Каталог с файлами" } : new object[] { "Веб-сервис", "База данных", "Каталог с файлами" });
            cmbUpdSourceType.TextChanged += OnUpdSourceSelectionChanged;
            // All three panels share one position, so only the visible one occupies the area under
            // the combo.
            ugbUpdFileSource.Top = ugbUpdDBSource.Top = ugbUpdWebSource.Top;
            // Если передан взведенный объект узла обновлений, то распаковываем его значения
            if (m_applicationUpdateSource != null)
                SetControls(m_applicationUpdateSource); // Установка состояния контролов

            // Цвет полей БД в зависимости от разрешения изменения
            Color fontColor = CanChangeDatabaseProperties ? Color.Black : Color.Gray;

            // Only the colour is set here; Enabled comes from the constructor or the
            // CanChangeDatabaseProperties setter.
            textDatabaseCatalog.ForeColor = fontColor;
            textDatabaseServer.ForeColor  = fontColor;
        }

        private ApplicationUpdateSource ReadControls()
        {
            var updSource = new ApplicationUpdateSource
                                {
                                    Type           = SelectedUpdSourceType,
                                    FileServerPath = textUpdFileSource.Text
                                };

            // Database settings travel as "Data Source" and "Initial Catalog" keys of the
            // connection string builder.
            updSource.DBConnectionStringBuilder["Data Source"]     = textDatabaseServer.Text;
            updSource.DBConnectionStringBuilder["Initial Catalog"] = textDatabaseCatalog.Text;

            try
            {
                // An empty server field gives default connection parameters. The port and timeout
                // from the spinners are still applied to them.
                updSource.UpdateServerConnectionParams = string.IsNullOrEmpty(textUpdServer.Text)
                                                             ? new ConnectionParams()
                                                             : new ConnectionParams(textUpdServer.Text);
                updSource.UpdateServerConnectionParams.Address.Port = (int)textUpdServerPort.Value;
                updSource.UpdateServerConnectionParams.Timeout = (int)textUpdTimeout.Value;
            }
            catch (UriFormatException)
            {
                // Server text that cannot be parsed as a URI leaves the source without connection
                // parameters, rather than failing the Source getter.
                updSource.UpdateServerConnectionParams = null;
            }
            return updSource;
        }

        private void SetControls(ApplicationUpdateSource source)
        {
            // установка типа источника
            SelectedUpdSourceType = source.Type;
            string srv;
            // The server text keeps scheme, host and path, minus a trailing slash; the port goes
            // to its own spinner. Missing parameters, a missing address or an empty result fall
            // back to localhost on port 80 with a 60-second timeout.
            if (source.UpdateServerConnectionParams == null 
                || source.UpdateServerConnectionParams.Address == null 
                || string.IsNullOrEmpty(srv = source.UpdateServerConnectionParams.ToSafeString(UriComponents.Scheme | UriComponents.Host | UriComponents.Path).TrimEnd('/')))
            {
                textUpdServer.Text = @"http://localhost/updateservice/";
                textUpdServerPort.Value = 80;
                textUpdTimeout.Value = 60;
            }
            else
            {
                textUpdServer.Text = srv;
                textUpdServerPort.Value = source.UpdateServerConnectionParams.Address.Port;
                textUpdTimeout.Value = source.UpdateServerConnectionParams.Timeout;
            }
            object value;
            // Only keys present in the builder overwrite the text boxes; a missing key leaves the
            // previous text in place.
            if (source.DBConnectionStringBuilder.TryGetValue("Data Source", out value))
                textDatabaseServer.Text = (string) value;
            if (source.DBConnectionStringBuilder.TryGetValue("Initial Catalog", out value))
                textDatabaseCatalog.Text = (string)value;
            textUpdFileSource.Text = source.FileServerPath;
        }

        private void OnUpdSourceSelectionChanged(object sender, EventArgs e)
        {
            // When nothing is selected, the type of the source passed to the constructor, if any,
            // decides which group is shown.
            UpdateSourceType type = cmbUpdSourceType.SelectedIndex == -1 && m_applicationUpdateSource != null
                                        ? m_applicationUpdateSource.Type
                                        : SelectedUpdSourceType;
            // An unknown type hides all three panels.
            switch (type)
            {
                case UpdateSourceType.WebService:
                    ugbUpdWebSource.Visible         = true;
                    ugbUpdDBSource.Visible          = false;
                    ugbUpdFileSource.Visible        = false;
                    break;
                case UpdateSourceType.DBService:
                    ugbUpdWebSource.Visible         = false;
                    ugbUpdDBSource.Visible          = true;
                    ugbUpdFileSource.Visible        = false;
                    break;
                case UpdateSourceType.FileServer:
                    ugbUpdWebSource.Visible         = false;
                    ugbUpdDBSource.Visible          = false;
                    ugbUpdFileSource.Visible        = true;
                    break;
                default:
                    ugbUpdWebSource.Visible         = false;
                    ugbUpdDBSource.Visible          = false;
                    ugbUpdFileSource.Visible        = false;
                    break;
                
            }
            // Switching the source type also marks the control dirty and raises Changed.
            FireChanged(null, null);
        }

        private void OnButtonOpenClick(object sender, EventArgs e)
        {
            // The dialog opens at the current folder text. An accepted choice updates the text
            // box, whose TextChanged handler then marks the control dirty.
            using (var dialog = new FolderBrowserDialog { SelectedPath = textUpdFileSource.Text })
            {
                if (dialog.ShowDialog() == MonoDialogResult.OK)
                {
                    textUpdFileSource.Text = dialog.SelectedPath;
                }
            }
        }

        /// <summary>
        /// Its EventHandler signature lets the designer wire TextChanged events straight to it;
        /// sender and arguments are ignored. IsDirty is set even when nobody listens to Changed.
        /// </summary>
        private void FireChanged(object sender, EventArgs args)
        {
            IsDirty = true;
            if (Changed != null)
                Changed(this, EventArgs.Empty);
        }
        #region Код, созданный конструктором компонентов

        private IContainer components = null;

        /// <summary>
        /// Disposes designer-created components before the base control.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout. The combo items added here are replaced by InitUpdateSettings. The port
        /// spinner is capped at 65535 and the timeout spinner at 3600 seconds.
        /// </summary>
        private void InitializeComponent()
        {
            this.updatePanel = new Allabex.Core.MonoControls.MonoPanel();
            this.cmbUpdSourceType = new Allabex.Core.MonoControls.MonoGtkEditors.MonoComboEditor();
            this.ugbUpdDBSource = new Allabex.Core.MonoControls.MonoPanel();
            this.textDatabaseCatalog = new Allabex.Core.MonoControls.MonoTextBox();
            this.textDatabaseServer = new Allabex.Core.MonoControls.MonoTextBox();
            this.label27 = new Allabex.Core.MonoControls.MonoLabel();
            this.label23 = new Allabex.Core.MonoControls.MonoLabel();
            this.ugbUpdFileSource = new Allabex.Core.MonoControls.MonoPanel();
            this.buttonOpen = new Allabex.Core.MonoControls.Misc.MonoButton();
            this.textUpdFileSource = new Allabex.Core.MonoControls.MonoTextBox();
            this.label4 = new Allabex.Core.MonoControls.MonoLabel();
            this.ugbUpdWebSource = new Allabex.Core.MonoControls.MonoPanel();
            this.textUpdServer = new Allabex.Core.MonoControls.MonoTextBox();
            this.label22 = new Allabex.Core.MonoControls.MonoLabel();
            this.label21 = new Allabex.Core.MonoControls.MonoLabel();
            this.textUpdServerPort = new Allabex.Core.MonoControls.MonoGtkEditors.MonoNumericUpDown();
            this.label20 = new Allabex.Core.MonoControls.MonoLabel();
            this.label19 = new Allabex.Core.MonoControls.MonoLabel();
            this.textUpdTimeout = new Allabex.Core.MonoControls.MonoGtkEditors.MonoNumericUpDown();
            this.label1 = new Allabex.Core.MonoControls.MonoLabel();
            this.updatePanel.SuspendLayout();
            this.ugbUpdDBSource.SuspendLayout();
            this.ugbUpdFileSource.SuspendLayout();
            this.ugbUpdWebSource.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.textUpdServerPort)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textUpdTimeout)).BeginInit();
            this.SuspendLayout();
            // 
            // updatePanel
            // 
            this.updatePanel.AutoSizeMode = Allabex.Core.MonoControls.Layout.MonoAutoSizeMode.GrowAndShrink;
            this.updatePanel.Controls.Add(this.cmbUpdSourceType);
            this.updatePanel.Controls.Add(this.ugbUpdDBSource);
            this.updatePanel.Controls.Add(this.ugbUpdFileSource);
            this.updatePanel.Controls.Add(this.ugbUpdWebSource);
            this.updatePanel.Controls.Add(this.label1);
            this.updatePanel.Dock = Allabex.Core.MonoControls.MonoDockStyle.Fill;
            this.updatePanel.Location = new System.Drawing.Point(0, 0);
            this.updatePanel.Name = "updatePanel";
            this.updatePanel.Size = new System.Drawing.Size(352, 102);
            this.updatePanel.TabIndex = 0;
            // 
            // cmbUpdSourceType
            // 
            this.cmbUpdSourceType.AutoCompleteMode = Allabex.Core.MonoControls.MonoAutoCompleteMode.SuggestAppend;
            this.cmbUpdSourceType.AutoCompleteSource = Allabex.Core.MonoControls.MonoAutoCompleteSource.ListItems;
            this.cmbUpdSourceType.DropDownStyle = Allabex.Core.MonoControls.MonoDropDownStyle.DropDown;
            this.cmbUpdSourceType.Items.AddRange(new object[] {
            "Web-сервис",
            "База данных",
            "Каталог с файлами"});
            this.cmbUpdSourceType.Location = new System.Drawing.Point(137, 10);
            this.cmbUpdSourceType.Name = "cmbUpdSourceType";
            this.cmbUpdSourceType.Size = new System.Drawing.Size(201, 21);
            this.cmbUpdSourceType.TabIndex = 0;
            // 
            // ugbUpdDBSource
            // 
            this.ugbUpdDBSource.Controls.Add(this.textDatabaseCatalog);
            this.ugbUpdDBSource.Controls.Add(this.textDatabaseServer);
            this.ugbUpdDBSource.Controls.Add(this.label27);
            this.ugbUpdDBSource.Controls.Add(this.label23);
            this.ugbUpdDBSource.Location = new System.Drawing.Point(3, 35);
            this.ugbUpdDBSource.Name = "ugbUpdDBSource";
            this.ugbUpdDBSource.Size = new System.Drawing.Size(345, 64);
            this.ugbUpdDBSource.TabIndex = 312;
            // 
            // textDatabaseCatalog
            // 
            this.textDatabaseCatalog.BackColor = System.Drawing.Color.White;
            this.textDatabaseCatalog.Location = new System.Drawing.Point(94, 35);
            this.textDatabaseCatalog.Name = "textDatabaseCatalog";
            this.textDatabaseCatalog.Size = new System.Drawing.Size(241, 20);
            this.textDatabaseCatalog.TabIndex = 1;
            this.textDatabaseCatalog.TextChanged += new System.EventHandler(this.FireChanged);
            // 
            // textDatabaseServer
            // 
            this.textDatabaseServer.BackColor = System.Drawing.Color.White;
            this.textDatabaseServer.Location = new System.Drawing.Point(94, 9);
            this.textDatabaseServer.Name = "textDatabaseServer";
            this.textDatabaseServer.Size = new System.Drawing.Size(241, 20);
            this.textDatabaseServer.TabIndex = 0;
            this.textDatabaseServer.TextChanged += new System.EventHandler(this.FireChanged);
            // 
            // label27
            // 
            this.label27.Text = "База данных:";
            this.label27.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25f);
            this.label27.AutoSize = true;
            this.label27.Location = new System.Drawing.Point(7, 38);
            this.label27.Name = "label27";
            this.label27.Size = new System.Drawing.Size(75, 13);
            this.label27.TabIndex = 72;
            this.label27.BackColor = System.Drawing.Color.Transparent;
            // 
            // label23
            // 
            this.label23.Text = "Сервер:";
            this.label23.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25f);
            this.label23.AutoSize = true;
            this.label23.Location = new System.Drawing.Point(7, 12);
            this.label23.Name = "label23";
            this.label23.Size = new System.Drawing.Size(47, 13);
            this.label23.TabIndex = 70;
            this.label23.BackColor = System.Drawing.Color.Transparent;
            // 
            // ugbUpdFileSource
            // 
            this.ugbUpdFileSource.Controls.Add(this.buttonOpen);
            this.ugbUpdFileSource.Controls.Add(this.textUpdFileSource);
            this.ugbUpdFileSource.Controls.Add(this.label4);
            this.ugbUpdFileSource.Location = new System.Drawing.Point(3, 35);
            this.ugbUpdFileSource.Name = "ugbUpdFileSource";
            this.ugbUpdFileSource.Size = new System.Drawing.Size(345, 35);
            this.ugbUpdFileSource.TabIndex = 309;
            this.ugbUpdFileSource.TextChanged += new System.EventHandler(this.FireChanged);
            // 
            // buttonOpen
            // 
            this.buttonOpen.Location = new System.Drawing.Point(314, 10);
            this.buttonOpen.Name = "buttonOpen";
            this.buttonOpen.Size = new System.Drawing.Size(19, 19);
            this.buttonOpen.TabIndex = 1;
            this.buttonOpen.TabStop = false;
            this.buttonOpen.Click += new System.EventHandler(this.OnButtonOpenClick);
            // 
            // textUpdFileSource
            // 
            this.textUpdFileSource.Location = new System.Drawing.Point(68, 9);
            this.textUpdFileSource.Name = "textUpdFileSource";
            this.textUpdFileSource.Size = new System.Drawing.Size(242, 20);
            this.textUpdFileSource.TabIndex = 0;
            this.textUpdFileSource.TextChanged += new System.EventHandler(this.FireChanged);
            // 
            // label4
            // 
            this.label4.Text = "Каталог:";
            this.label4.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25f);
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(7, 12);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(51, 13);
            this.label4.TabIndex = 70;
            this.label4.BackColor = System.Drawing.Color.Transparent;
            // 
            // ugbUpdWebSource
            // 
            this.ugbUpdWebSource.Controls.Add(this.textUpdServer);
            this.ugbUpdWebSource.Controls.Add(this.label22);
            this.ugbUpdWebSource.Controls.Add(this.label21);
            this.ugbUpdWebSource.Controls.Add(this.textUpdServerPort);
            this.ugbUpdWebSource.Controls.Add(this.label20);
            this.ugbUpdWebSource.Controls.Add(this.label19);
            this.ugbUpdWebSource.Controls.Add(this.textUpdTimeout);
            this.ugbUpdWebSource.Location = new System.Drawing.Point(3, 35);
            this.ugbUpdWebSource.Name = "ugbUpdWebSource";
            this.ugbUpdWebSource.Size = new System.Drawing.Size(345, 63);
            this.ugbUpdWebSource.TabIndex = 302;
            this.ugbUpdWebSource.TextChanged += new System.EventHandler(this.FireChanged);
            // 
            // textUpdServer
            // 
            this.textUpdServer.Location = new System.Drawing.Point(69, 8);
            this.textUpdServer.Name = "textUpdServer";
            this.textUpdServer.Size = new System.Drawing.Size(165, 20);
            this.textUpdServer.TabIndex = 0;
            this.textUpdServer.TextChanged += new System.EventHandler(this.FireChanged);
            // 
            // label22
            // 
            this.label22.Text = "Сервер:";
            this.label22.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25f);
            this.label22.AutoSize = true;
            this.label22.Location = new System.Drawing.Point(7, 10);
            this.label22.Name = "label22";
            this.label22.Size = new System.Drawing.Size(47, 13);
            this.label22.TabIndex = 55;
            this.label22.BackColor = System.Drawing.Color.Transparent;
            // 
            // label21
            // 
            this.label21.Text = "Порт:";
            this.label21.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25f);
            this.label21.AutoSize = true;
            this.label21.Location = new System.Drawing.Point(240, 11);
            this.label21.Name = "label21";
            this.label21.Size = new System.Drawing.Size(35, 13);
            this.label21.TabIndex = 56;
            this.label21.BackColor = System.Drawing.Color.Transparent;
            // 
            // textUpdServerPort
            // 
            this.textUpdServerPort.Location = new System.Drawing.Point(277, 8);
            this.textUpdServerPort.Maximum = new decimal(new int[] {
            65535,
            0,
            0,
            0});
            this.textUpdServerPort.Name = "textUpdServerPort";
            this.textUpdServerPort.Size = new System.Drawing.Size(58, 20);
            this.textUpdServerPort.TabIndex = 1;
            this.textUpdServerPort.TextAlign = Allabex.Core.MonoControls.MonoHorizontalAlignment.Right;
            this.textUpdServerPort.TextChanged += new System.EventHandler(this.FireChanged);
            // 
            // label20
            // 
            this.label20.Text = "Таймаут сервера:";
            this.label20.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25f);
            this.label20.AutoSize = true;
            this.label20.Location = new System.Drawing.Point(7, 36);
            this.label20.Name = "label20";
            this.label20.Size = new System.Drawing.Size(98, 13);
            this.label20.TabIndex = 57;
            this.label20.BackColor = System.Drawing.Color.Transparent;
            // 
            // label19
            // 
            this.label19.Text = "секунд";
            this.label19.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25f);
            this.label19.AutoSize = true;
            this.label19.Location = new System.Drawing.Point(240, 36);
            this.label19.Name = "label19";
            this.label19.Size = new System.Drawing.Size(42, 13);
            this.label19.TabIndex = 3;
            this.label19.BackColor = System.Drawing.Color.Transparent;
            // 
            // textUpdTimeout
            // 
            this.textUpdTimeout.Location = new System.Drawing.Point(162, 34);
            this.textUpdTimeout.Maximum = new decimal(new int[] {
            3600,
            0,
            0,
            0});
            this.textUpdTimeout.Name = "textUpdTimeout";
            this.textUpdTimeout.Size = new System.Drawing.Size(72, 20);
            this.textUpdTimeout.TabIndex = 2;
            this.textUpdTimeout.TextAlign = Allabex.Core.MonoControls.MonoHorizontalAlignment.Right;
            this.textUpdTimeout.TextChanged += new System.EventHandler(this.FireChanged);
            // 
            // label1
            // 
            this.label1.Text = "Источник обновления:";
            this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25f);
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(10, 13);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(121, 13);
            this.label1.TabIndex = 66;
            this.label1.BackColor = System.Drawing.Color.Transparent;
            // 
            // UpdateSourceControl
            // 
            this.Controls.Add(this.updatePanel);
            this.Name = "UpdateSourceControl";
            this.Size = new System.Drawing.Size(352, 102);
            this.updatePanel.ResumeLayout(false);
            this.updatePanel.PerformLayout();
            this.ugbUpdDBSource.ResumeLayout(false);
            this.ugbUpdDBSource.PerformLayout();
            this.ugbUpdFileSource.ResumeLayout(false);
            this.ugbUpdFileSource.PerformLayout();
            this.ugbUpdWebSource.ResumeLayout(false);
            this.ugbUpdWebSource.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.textUpdServerPort)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textUpdTimeout)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion
    }
}
