using System.Collections.Generic;
using System.Data;
using Allabex.ApplicationUpdateEx.DomainObjects;
using Allabex.Core.Data;

namespace Allabex.ApplicationUpdateEx.DomainModels
{
    /// <summary>
    /// The update of one database: runs update scripts on the database of its data source.
    /// </summary>
    public class AppUpdateModel
    {
        private static readonly Allabex.DbClient.DbAccessProvider s_dbAccessProvider = new Allabex.DbClient.DbAccessProvider();

        public AppUpdateModel(DataSource dataSource)
        {
            DataSource = dataSource;
        }

        public DataSource DataSource { get; }

        /// <summary>
        /// Runs the text of <paramref name="script"/> on the database (the data layer runs it with its own timeout, whatever
        /// <paramref name="commandTimeout"/> says) and gives a dictionary whose "Protocol" entry tells (as HTML) what was run
        /// and how many rows it changed.
        /// </summary>
        public object ExecuteScript2(SqlScript script, object parameters, int commandTimeout = 0)
        {
            var arguments = new CommandArguments(DataSource);
            var dbAccess = s_dbAccessProvider.ResolveDbAccess(arguments.DataSourceType);
            var rows = dbAccess.ExecuteNonQuery(arguments.ConnectionSettings, null, null, CommandType.Text, script.Text);
            return new Dictionary<string, object>
            {
                { "Protocol", string.Format("Скрипт {0} выполнен, изменено строк: {1}<br>", script.Name, rows) }
            };
        }
    }
}
