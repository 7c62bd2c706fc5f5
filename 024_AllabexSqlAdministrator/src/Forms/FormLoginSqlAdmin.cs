/*
 * Login form for the SQL administrator, built on the shared login form. The constructor puts a
 * server-type drop-down in place of the database field. AncestorInit then restricts the property
 * grid, moves profiles from legacy XML files into the shared profile store, and loads saved
 * settings into the controls. Switching to SQL2005 forces NTLM on and the application server off,
 * while m_ntlmState and m_useAppServerState keep the user's choices so SQL2000 can restore them.
 * AncestorAccept writes the chosen values back to SQLAdminSettings and rebuilds the connection
 * string.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using Infragistics.Win;
using Infragistics.Win.Misc;
using Infragistics.Win.UltraWinEditors;
using Infragistics.Win.UltraWinTabControl;
using Allabex.Core;
using Allabex.Core.Configuration;
using Allabex.Core.DomainObjects;
using Allabex.Core.Logging;
using Allabex.Core.WinViews.Forms;
using Allabex.SqlAdministrator.Configuration;
using System.IO;
using ProgramResources = Allabex.SqlAdministrator.Properties.Resources;
using SQLAdminConnectionProfiles = Allabex.SqlAdministrator.Configuration.ConnectionProfiles;
using Allabex.Core.DomainControllers;
using Allabex.SqlAdministrator.DomainControllers;
using Allabex.Core.WinViews.Utils;
using Allabex.ApplicationUpdate;
using Allabex.Core.Utils;
using Allabex.SqlAdministrator.WinViews.Forms;

namespace Allabex.SqlAdministrator.Forms
{
    public class FormLoginSqlAdmin : FormLogin
    {
        #region Поля

        // Идентификатор страницы справки формы входа.
        private const string ID_REGISTRATION = "260301";
        /// <summary>
        /// Filled with "0" plus the one-based tab index, so the tab at Index 1 gives "26030102".
        /// </summary>
        private const string ID_REGISTRATION_SUBDIV = "260301{0}";

        #endregion Поля
        
        public FormLoginSqlAdmin(AppUpdate appUpdate):base(appUpdate)
		{
			InitializeComponent();
            // Runs after the base constructor because it copies the position, anchor and parent of
            // labelDataBase and DataBase.
            AppendServerType();
		}

        #region Private variables
        private IContainer components;
        private UltraComboEditor m_serverTypeCombo;
        /// <summary>
        /// NTLM check state saved while SQL2005 forces the box on; InitSettings also seeds it from
        /// the stored settings.
        /// </summary>
        private bool m_ntlmState;
        /// <summary>
        /// Application-server check state saved while SQL2005 forces the box off; it starts as
        /// false.
        /// </summary>
        private bool m_useAppServerState;

        #endregion

        #region Dispose
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion

        #region Designer method

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Text = "FormLoginSqlAdmin";
            this.Load += new System.EventHandler(this.FormLoginSqlAdmin_Load);

        }

        private void FormLoginSqlAdmin_Load(object sender, EventArgs e)
        {
            this.Text = String.Format("{0} {1}", SystemSettings.Instance.UserApplicationName, PathHelper.Version);
            Icon = ProgramResources.ks_sql;
        }

        #endregion

        #region HelpSetting
        /// <summary>
        /// With no tab the general page "260301" is used; otherwise the tab's own page is shown.
        /// </summary>
        protected override void SetHelpID(UltraTab tab)
        {
            // Задается выбор страницы по умолчанию (для режимов)
            HelpManager.SetShowHelpContents(this, tab == null ? ID_REGISTRATION : String.Format(ID_REGISTRATION_SUBDIV, "0" + (tab.Index + 1)));
        }

        #endregion Помощь

        #region Overrided

        private static string UserProfilesPath
        {
            // Preferred over Templates.xml by InitProfiles when both exist.
            get { return Path.Combine(Application.StartupPath, "Profiles.xml"); }
        }

        protected override ProjectClass ProjectClassInstance
        {
            get { return SqlAdminProjectClassController.ProjectClass; }
        }

        protected override void AncestorInit()
        {
            // Only properties marked with SqlAdminBrowsable(true) are shown in the property grid.
            SetPropertyGridFilterAttributes(new AttributeCollection(new Attribute[] { new SqlAdminBrowsableAttribute(true) }));
            // Profiles are migrated before InitSettings fills the controls.
            InitProfiles();
            InitSettings();
        }

        private void AppendServerType()
        {
            UltraLabel ultraLabel = new UltraLabel();
            // The label takes the database label's exact place and joins the same parent.
            ultraLabel.Location = this.labelDataBase.Location;
            ultraLabel.Anchor = this.labelDataBase.Anchor;
            ultraLabel.Text = "Тип сервера:";
            labelDataBase.Parent.Controls.Add(ultraLabel);

            // The combo takes the database field's location, anchor and size, so it lies over that
            // field.
            m_serverTypeCombo = new UltraComboEditor();
            m_serverTypeCombo.Location = DataBase.Location;
            m_serverTypeCombo.Anchor = DataBase.Anchor;
            m_serverTypeCombo.Size = DataBase.Size;
            m_serverTypeCombo.DropDownStyle = Infragistics.Win.DropDownStyle.DropDownList;
            DataBase.Parent.Controls.Add(m_serverTypeCombo);

            m_serverTypeCombo.Items.Add(new ValueListItem(ServerType.SQL2000, ServerType.SQL2000.ToString()));
            m_serverTypeCombo.Items.Add(new ValueListItem(ServerType.SQL2005, ServerType.SQL2005.ToString()));
            // The handler is attached before the initial index is set below, so that selection
            // goes through it.
            m_serverTypeCombo.SelectionChanged += new EventHandler(ServerTypeComboOnSelectionChanged);

            // Any stored server type other than SQL2000 selects the SQL2005 item.
            m_serverTypeCombo.SelectedIndex = (SQLAdminSettings.Instance.ServerType == ServerType.SQL2000) ? 0 : 1;
        }


        /// <summary>
        /// Migration runs only while no profiles are loaded, so it stops repeating once the saved
        /// profiles exist.
        /// </summary>
        private void InitProfiles()
        {
            // !Важно изменить позицию кнопки "Удалить" хранится в designer-е формы!
            // Установка позиции кнопка профиля у формы логин-пароль
            btnProfiles.Location = btnActivation.Location;

            // Проверка наличия загруженных профилей
            if (SystemSettings.ConnectionProfiles.HasProfiles())
                return;

            // Чтение профилей из старых файлов
            SQLAdminConnectionProfiles oldProfiles = null;
            // файл старых профилей клиентов
            string fileName = string.Empty;
            // Any load failure is logged and leaves oldProfiles null, which skips the migration.
            try
            {
                // Профили пользователя имеют больший приоритет
                if (File.Exists(UserProfilesPath))
                {
                    oldProfiles = SQLAdminConnectionProfiles.LoadProfiles(UserProfilesPath);
                    fileName = UserProfilesPath;
                }
                else
                {
                    string oldProfilesFormat = Path.Combine(Application.StartupPath, "Templates.xml");
                    if (File.Exists(oldProfilesFormat))
                    {
                        // Templates.xml is read with the old-format loader.
                        oldProfiles = SQLAdminConnectionProfiles.LoadOldProfiles(oldProfilesFormat);
                        fileName = oldProfilesFormat;
                    }
                }
            }
            catch(Exception x)
            {
                Loggers.Main.Error("Ошибка загрузки старых профилей.", x);
                oldProfiles = null;
            }

            // прерывание перенесения профилей
            if (oldProfiles == null)
                return;
            
            // Добавление перечита профилей в текущие загруженные
            foreach (KeyValuePair<string, SQLAdminConfigurationSection> oldProfile in oldProfiles.ProfilesList)
                SystemSettings.ConnectionProfiles.ProfilesList.Add(oldProfile.Key, oldProfile.Value);

            // Сохранение обновлённого перечня профилей
            SystemSettings.ConnectionProfiles.SaveProfiles();

            // Удаление файлов старых профилей
            try
            {
                // fileName is set here, because oldProfiles is non-null only when one of the load
                // branches ran.
                File.Delete(fileName);
            }
            catch (Exception ex)
            {
                // A failed delete is only logged; the profiles stay migrated, and since profiles
                // now exist the next start skips migration.
                Loggers.Main.Error("Ошибка удаления файла старых профилей", ex);
            }
        }

        private void InitSettings()
        {
            IsNTLM.Checked = SQLAdminSettings.Instance.ServerAutorization == ServerAutorization.NTLM;
            // For SQL2000 the server comes from the base PlatformConfigSection's Server; for other
            // types it comes from SSAServerName.
            Server.Text = SQLAdminSettings.Instance.ServerType == ServerType.SQL2000 ? ((PlatformConfigSection)SQLAdminSettings.Instance).Server : SQLAdminSettings.Instance.SSAServerName;
            // Records the loaded NTLM state as the value to restore when switching back to
            // SQL2000.
            m_ntlmState = IsNTLM.Checked;
            // Automatic update is always left unchecked on this form.
            uceAutoUpdate.Checked = false;
        }

        void ServerTypeComboOnSelectionChanged(object sender, EventArgs args)
        {
            // The items hold only the two ServerType values, so the cast works.
            if ((ServerType)m_serverTypeCombo.SelectedItem.DataValue == ServerType.SQL2000)
            {
                IsNTLM.Checked = m_ntlmState;
                IsNTLM.Enabled = true;

                UseAppServer.Checked = m_useAppServerState;
                UseAppServer.Enabled = true;
            }
            else
            {
                // The current choices are saved before being forced, so a later switch to SQL2000
                // brings them back.
                m_ntlmState = IsNTLM.Checked;
                IsNTLM.Checked = true;
                IsNTLM.Enabled = false;

                m_useAppServerState = UseAppServer.Checked;
                UseAppServer.Checked = false;
                UseAppServer.Enabled = false;
            }
        }

        protected override void AncestorAccept()
        {
            SQLAdminSettings.Instance.Accept((ServerType)m_serverTypeCombo.SelectedItem.DataValue, IsNTLM.Checked, Server.Text);
            // Runs after Accept has stored the chosen type, NTLM flag and server name.
            SQLAdminSettings.BuildConnectionString();
        }

        #endregion
    }
}
