using System;
using System.Collections.Generic;
using System.Data;
using Allabex.Core.Data;
using Allabex.Core.DomainObjects.OutcomeIdentifiers;
using Allabex.Core.Multithreading;

namespace Allabex.Svod.DomainModels.Abstract
{
    /// <summary>
    /// The older loaders of what the forms read: the data source is given apart; they read through
    /// <see cref="LoadDataProxy"/> and <see cref="LoadDataModel2"/> (the same procedures).
    /// </summary>
    public static class LoadFormDataModel
    {
        private static readonly LoadDataProxy s_proxy = new LoadDataProxy();

        private static readonly Allabex.DbClient.DbAccessProvider s_dbAccessProvider = new Allabex.DbClient.DbAccessProvider();

        /// <summary>The values of the options <paramref name="codes"/> for the connected user: a table of CODE and VALUE.</summary>
        public static DataTable GetCalculatedOptionsValues(DataSource dataSource, List<string> codes, LoadDataContext context)
        {
            return LoadDataModel2.GetCalculatedOptionsValues(null, codes, new LoadDataContext2(dataSource, context == null || context.IsExists));
        }

        /// <summary>
        /// The users with rights on the nodes <paramref name="treeLinks"/> of the version
        /// <paramref name="versionLink"/> on <paramref name="date"/> in the mode <paramref name="mode"/>,
        /// seen from the user <paramref name="userLink"/>.
        /// </summary>
        public static DataTable GetUsersList(IBackgroundHandler bgHandler, DataSource dataSource, SettingMode mode, DateTime date, List<int> treeLinks,
            int versionLink, LoadDataContext context, int userLink)
        {
            return s_proxy.GetUsersListAsync(dataSource, mode, date, treeLinks, versionLink, userLink).GetAwaiter().GetResult();
        }
        /// <summary>
        /// The saved forms of the period (<paramref name="year"/>, <paramref name="periodType"/>,
        /// <paramref name="periodNumber"/>) of the budgets <paramref name="budgetLinks"/> (all: null) (dbo.get_reports_in_period).
        /// </summary>
        public static DataSet GetReportsInPeriod(DataSource dataSource, int year, int? periodType, int? periodNumber, List<int> budgetLinks, LoadDataContext context)
        {
            var arguments = new CommandArguments(dataSource);
            var dbAccess = s_dbAccessProvider.ResolveDbAccess(arguments.DataSourceType);
            var data = dbAccess.ExecuteDataSetAsync(arguments.ConnectionSettings, null, CommandType.StoredProcedure, "dbo.get_reports_in_period", 0, default,
                dbAccess.CreateParameter("year", year), dbAccess.CreateParameter("period_type", periodType.HasValue ? periodType.Value : DBNull.Value),
                dbAccess.CreateParameter("period_number", periodNumber.HasValue ? periodNumber.Value : DBNull.Value),
                dbAccess.CreateParameter("budget_links", budgetLinks == null ? DBNull.Value : string.Join(",", budgetLinks))).GetAwaiter().GetResult();
            if (data.Tables.Count == 0)
                data.Tables.Add(new DataTable());
            return data;
        }

        public static DataSet SynchronizeOrgDict(IBackgroundHandler bgHandler, DataSource dataSource, List<Guid> guids)
        {
            throw new NotSupportedException("The outside sources the dictionary of organisations is synchronised with, and their protocol, are shown in no file.");
        }
    }
}
