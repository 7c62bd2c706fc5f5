/*
 * Dialog that either creates a messaging server for a database or changes the intervals of an
 * existing one, depending on which public constructor is used. Both feed the private constructor,
 * which adds the folder row only in create mode and otherwise makes the database name read-only.
 * Execute calls the create or the configure operation, passing the numeric values as text.
 * Completed sets NewDbCreated only after a successful create.
 */
using System.Windows.Forms;
using Allabex.SqlAdministrator.DomainControllers;

namespace Allabex.SqlAdministrator.WinViews.Forms
{
    /// <summary>
    /// Creates a messaging server of a database (a new messaging database in a folder of the server)
    /// or changes the intervals of an existing one.
    /// </summary>
    public class FormEditMessagingServer : ServerDialog
    {
        private readonly string m_databaseName;
        /// <summary>
        /// Chooses between create and configure in Validate, Execute and Completed; m_path stays
        /// null unless it is true.
        /// </summary>
        private readonly bool m_create;
        private readonly TextBox m_messagingDb;
        private readonly TextBox m_path;
        private readonly NumericUpDown m_agentInterval;
        private readonly NumericUpDown m_clearInterval;

        /// <summary>
        /// Creates a messaging server for the database.
        /// </summary>
        public FormEditMessagingServer(string databaseName)
            : this(databaseName, databaseName + "_MSG", "60", "30", true)
        {
        }

        /// <summary>
        /// Changes the messaging server <paramref name="messagingDbName"/> of the database.
        /// </summary>
        public FormEditMessagingServer(string databaseName, string messagingDbName, string agentInterval, string clearInterval)
            : this(databaseName, messagingDbName, agentInterval, clearInterval, false)
        {
        }

        /// <summary>
        /// Create mode arrives here with the name databaseName_MSG and intervals 60 and 30, and its
        /// window is 50 pixels taller to fit the folder row.
        /// </summary>
        private FormEditMessagingServer(string databaseName, string messagingDbName, string agentInterval, string clearInterval, bool create)
        {
            m_databaseName = databaseName;
            m_create = create;
            Text = create ? "Создание сервера сообщений" : "Настройка сервера сообщений";
            Size = new System.Drawing.Size(520, create ? 240 : 190);
            m_messagingDb = AddRow("База данных сервера:", new TextBox { Text = messagingDbName, ReadOnly = !create });
            if (create)
                m_path = AddServerPath("Папка базы данных:", FormServerFolder.Mode.folder, null);
            // The given strings go through Parse, so empty or unparsable text falls back to 60
            // seconds or 30 days.
            m_agentInterval = AddRow("Интервал опроса, сек:", new NumericUpDown { Minimum = 1, Maximum = 86400, Value = Parse(agentInterval, 60) });
            m_clearInterval = AddRow("Срок хранения, дней:", new NumericUpDown { Minimum = 1, Maximum = 3650, Value = Parse(clearInterval, 30) });
        }

        /// <summary>
        /// Name of the messaging server's database.
        /// </summary>
        public string MessagingDbName
        {
            get { return m_messagingDb.Text; }
        }

        /// <summary>
        /// A new messaging database was created.
        /// </summary>
        public bool NewDbCreated { get; private set; }

        protected override string Validate()
        {
            if (m_create && string.IsNullOrEmpty(m_messagingDb.Text))
                return "Не указано имя базы данных сервера сообщений";
            // m_path is read only when m_create is true, the only case in which it was created.
            return m_create && string.IsNullOrEmpty(m_path.Text) ? "Не указана папка базы данных" : null;
        }

        protected override object Execute()
        {
            if (m_create)
                return DBServerOperationsController.CreateMessagingServer(m_databaseName, m_messagingDb.Text, m_path.Text, m_agentInterval.Value.ToString(), m_clearInterval.Value.ToString());
            // Configure sends only the two intervals; the messaging database name is not passed.
            return DBServerOperationsController.ConfigureMessagingServer(m_databaseName, m_agentInterval.Value.ToString(), m_clearInterval.Value.ToString());
        }

        protected override bool Completed(object result)
        {
            NewDbCreated = m_create && (bool)result;
            return (bool)result;
        }

        /// <summary>
        /// Accepts text that parses in the current culture to at least 1; e.g. '45' gives 45, while
        /// '0', '-5', 'abc' or null give the default.
        /// </summary>
        private static decimal Parse(string value, int byDefault)
        {
            decimal number;
            return decimal.TryParse(value, out number) && number >= 1 ? number : byDefault;
        }
    }
}
