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
    }
}
