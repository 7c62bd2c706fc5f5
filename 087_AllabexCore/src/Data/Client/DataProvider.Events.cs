using System;
using Allabex.DbClient;

namespace Allabex.Core.Data.Client
{
    /// <summary>
    /// The queries the application runs, as the SQL trace follows them.
    /// </summary>
    public static partial class DataProvider
    {
        static DataProvider()
        {
            // The commands run through Allabex.DbClient, which cannot see this class: its hook is handed on here.
            DbAccess.BeforeExecuteCommand += (command, settings) =>
            {
                if (BeforeExecuteQuery != null)
                    OnBeforeExecuteQuery(null, new BaseQueryEventArgs(command.CommandText)
                    {
                        Server = settings?.Server, DataBase = settings?.DataBase, UserName = settings?.UserName, AppName = settings?.AppName
                    });
            };
        }

        /// <summary>
        /// Raised before a query is run (on the thread that runs it).
        /// </summary>
        public static event EventHandler<BaseQueryEventArgs> BeforeExecuteQuery;

        /// <summary>
        /// Tells <see cref="BeforeExecuteQuery"/> that the query <paramref name="e"/> is about to run.
        /// </summary>
        public static void OnBeforeExecuteQuery(object sender, BaseQueryEventArgs e)
        {
            var handler = BeforeExecuteQuery;
            if (handler != null)
                handler(sender, e);
        }
    }
}
