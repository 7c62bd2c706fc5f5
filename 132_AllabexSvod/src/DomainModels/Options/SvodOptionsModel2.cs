using System;
using System.Data;
using Allabex.Core.Data;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.DomainObjects.Abstract;
using Allabex.Core.DomainObjects.Settings;
using Allabex.Core.Multithreading;
using Allabex.Svod.DomainModels.Abstract;
using Allabex.Svod.DomainModels.EOD;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Abstract;
using Allabex.Utilities.Serialization;

namespace Allabex.Svod.DomainModels.Options
{
    /// <summary>
    /// The options screen: the common and users' options of <see cref="SvodOptionsModel"/>, the visual
    /// options (a table of options the screen fills, LINK_USER, CODE, VALUE), the users whose options can
    /// be read (dbo.svod_user), the system journal's modes switched on or off (dbo.system_journal_mode_get,
    /// written through dbo.system_journal_editor_save) and a test of the mail settings.
    /// </summary>
    public class SvodOptionsModel2 : SvodOptionsModel, ISimpleModel
    {
        private static readonly Allabex.DbClient.DbAccessProvider s_dbAccessProvider = new Allabex.DbClient.DbAccessProvider();

        private readonly LoadDataProxy m_loadDataProxy;

        public SvodOptionsModel2()
            : this(new LoadDataProxy())
        {
        }

        public SvodOptionsModel2(LoadDataProxy loadDataProxy)
        {
            m_loadDataProxy = loadDataProxy;
            VisualOptions = new DataTable("VISUAL_OPTIONS");
            VisualOptions.Columns.Add("LINK_USER", typeof(int));
            VisualOptions.Columns.Add("CODE", typeof(string));
            VisualOptions.Columns.Add("VALUE", typeof(string));
            Users = new DataTable("USERS");
            Users.Columns.Add("LINK_USER", typeof(int));
            Users.Columns.Add("LOGIN", typeof(string));
        }

        /// <summary>The visual options (LINK_USER, CODE, VALUE), saved with the others.</summary>
        public DataTable VisualOptions { get; private set; }

        /// <summary>The users (LINK_USER, LOGIN) not deleted.</summary>
        public DataTable Users { get; private set; }

        /// <summary>Reads the common options and the users.</summary>
        public void Build(IBackgroundHandler bgHandler)
        {
            ReadGlobalOptions(bgHandler);
            var arguments = new CommandArguments(DataSource);
            var dbAccess = s_dbAccessProvider.ResolveDbAccess(arguments.DataSourceType);
            var table = dbAccess.ExecuteDataSet(arguments.ConnectionSettings, null, null, CommandType.Text,
                "select link, login from dbo.svod_user where not is_deleted order by login", 0).Tables[0];
            Users.Clear();
            foreach (DataRow row in table.Rows)
                Users.Rows.Add(Convert.ToInt32(row[0]), row[1].ToString());
            Users.AcceptChanges();
        }

        /// <summary>Adds the options the user set himself to <see cref="SvodOptionsModel.UserOptions"/>.</summary>
        public void ReadUserOptions(int linkUser)
        {
            ReadUserOptions(null, linkUser);
        }

        /// <summary>Reads the system journal's modes.</summary>
        public void ReadSystemJournalSettings()
        {
            ReadSystemJournalSettings(null);
        }

        /// <summary>Sends a test message with the mail settings saved; 0 when sent, else the error's code.</summary>
        public int MailTestConnection(string email, string subject, string body)
        {
            return MailTestConnection(null, email, subject, body);
        }

        /// <summary>The settings of the Meta object <paramref name="code"/> with the values of the connected user.</summary>
        public PropertiesStructure LoadMetaOptions(string code)
        {
            return LoadMetaOptions(null, code, DataSource.ConnectionSettings.UserLink);
        }

        /// <summary>Writes the changed options (visual ones too) and the changed journal modes.</summary>
        public new ISaveResult Save(object saveParameters)
        {
            var visualChanges = VisualOptions.GetChanges();
            if (visualChanges != null)
            {
                foreach (DataRow row in visualChanges.Rows)
                    UserOptions.ImportRow(row);
                VisualOptions.AcceptChanges();
            }
            var journalChanges = SystemJournalSettings?.GetChanges();
            if (journalChanges != null)
            {
                var data = new DataSet("SystemJournal");
                data.Tables.Add(journalChanges);
                m_loadDataProxy.GetDataSetAsync(DataSource, new LoadDataIdentifier
                {
                    StoredProcedure = "dbo.system_journal_editor_save",
                    StoredProcedureStringParams = new SerializableDictionary<string, string> { { "v_xdata", data.GetXml() } }
                }).GetAwaiter().GetResult();
                SystemJournalSettings.AcceptChanges();
            }
            return base.Save(saveParameters);
        }
    }
}
