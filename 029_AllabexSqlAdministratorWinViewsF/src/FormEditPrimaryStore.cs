/*
 * Dialog that sets up the primary store of a database on a given server, either linking an
 * existing database there or creating a new one in a folder. The folder box is enabled only while
 * the create box is checked, and Validate requires it only then. Execute sends the mode as 0 or 1,
 * with server, database, credentials and folder, to one call. Completed sets NewDbCreated only
 * after a successful create.
 */
using System.Windows.Forms;
using Allabex.SqlAdministrator.DomainControllers;

namespace Allabex.SqlAdministrator.WinViews.Forms
{
    /// <summary>
    /// Creates the primary store of a database: a link to a primary database on another server
    /// (existing, or created in a folder of that server).
    /// </summary>
    public class FormEditPrimaryStore : ServerDialog
    {
        /// <summary>
        /// Mode codes passed to ManagePrimaryStore.
        /// </summary>
        private const int USE_EXISTING = 0;
        private const int CREATE_NEW = 1;
        private readonly string m_databaseName;
        private readonly TextBox m_server;
        private readonly TextBox m_primaryDb;
        private readonly TextBox m_login;
        private readonly TextBox m_password;
        private readonly CheckBox m_createNew;
        private readonly TextBox m_directory;

        public FormEditPrimaryStore(string serverName, string databaseName)
        {
            m_databaseName = databaseName;
            Text = "Создание первичного хранилища";
            Size = new System.Drawing.Size(520, 290);
            m_server = AddRow("Сервер:", new TextBox { Text = serverName });
            m_primaryDb = AddRow("База данных хранилища:", new TextBox { Text = databaseName + "_PRIMARY" });
            m_login = AddRow("Имя входа:", new TextBox());
            // The password is masked in the box but passed as plain text to the call.
            m_password = AddRow("Пароль:", new TextBox { UseSystemPasswordChar = true });
            m_createNew = AddRow(null, new CheckBox { Text = "Создать новую базу данных", AutoSize = true });
            m_directory = AddRow("Папка базы данных:", new TextBox { Enabled = false });
            // Toggling the checkbox is the only way the folder box becomes editable. Its text is
            // kept while the box is disabled and is still sent.
            m_createNew.CheckedChanged += (s, e) => m_directory.Enabled = m_createNew.Checked;
        }

        /// <summary>
        /// Name of the primary store's database.
        /// </summary>
        public string PrimaryStoreName
        {
            get { return m_primaryDb.Text; }
        }

        /// <summary>
        /// A new database was created for the store.
        /// </summary>
        public bool NewDbCreated { get; private set; }

        protected override string Validate()
        {
            // Server and store name are both required; login and password may be empty.
            if (string.IsNullOrEmpty(m_server.Text) || string.IsNullOrEmpty(m_primaryDb.Text))
                return "Не указаны сервер и база данных хранилища";
            return m_createNew.Checked && string.IsNullOrEmpty(m_directory.Text) ? "Не указана папка базы данных" : null;
        }

        protected override object Execute()
        {
            return DBServerOperationsController.ManagePrimaryStore(m_databaseName, m_createNew.Checked ? CREATE_NEW : USE_EXISTING,
                m_server.Text, m_primaryDb.Text, m_login.Text, m_password.Text, m_directory.Text);
        }

        protected override bool Completed(object result)
        {
            NewDbCreated = m_createNew.Checked && (bool)result;
            return (bool)result;
        }
    }
}
