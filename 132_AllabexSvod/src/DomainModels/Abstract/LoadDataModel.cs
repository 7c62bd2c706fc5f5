using System;
using System.Collections.Generic;
using System.Data;
using Allabex.Core.Data;
using Allabex.Core.Multithreading;

namespace Allabex.Svod.DomainModels.Abstract
{
    /// <summary>
    /// The older loaders of what the screens and tasks read from the data base: the data source is
    /// given apart or in the <see cref="LoadDataContext"/>; they read through <see cref="LoadDataProxy"/>
    /// and <see cref="LoadDataModel2"/> (the same procedures) and always read anew.
    /// </summary>
    public static class LoadDataModel
    {
        private static readonly LoadDataProxy s_proxy = new LoadDataProxy();

        /// <summary>The versions of the tree of organisations and budgets (LINK_HISTORY, DATE, END_DATE).</summary>
        public static DataTable GetBudgetTreeVersionsList(DataSource dataSource, LoadDataContext context = null)
        {
            return s_proxy.GetBudgetTreeVersionsListAsync(dataSource).GetAwaiter().GetResult();
        }

        /// <summary>The nodes of the version <paramref name="versionLink"/> of the tree, all of them, for its administration.</summary>
        public static DataTable GetBudgetTreeVersionAdmin(DataSource dataSource, int versionLink, LoadDataContext context = null)
        {
            return s_proxy.GetBudgetTreeForAdminAsync(dataSource, versionLink).GetAwaiter().GetResult();
        }

        /// <summary>The dictionary of budgets.</summary>
        public static DataTable GetBudgetsDictionary(DataSource dataSource, LoadDataContext context = null)
        {
            return s_proxy.GetDictBudgetsAsync(dataSource).GetAwaiter().GetResult();
        }

        /// <summary>The organisations not closed on <paramref name="date"/> (all of them: null).</summary>
        public static DataTable GetOrganizationsDictionary(DataSource dataSource, DateTime? date, LoadDataContext context = null)
        {
            return s_proxy.GetDictOrganizationsAsync(dataSource, null, date).GetAwaiter().GetResult();
        }

        /// <summary>The dictionary of the types of organisations.</summary>
        public static DataTable GetOrganizationsTypesDictionary(DataSource dataSource, LoadDataContext context = null)
        {
            return s_proxy.GetDictOrgTypesAsync(dataSource).GetAwaiter().GetResult();
        }

        /// <summary>The organisation <paramref name="link"/> or all of them (null), those not closed on <paramref name="date"/>, from the data source of <paramref name="context"/>.</summary>
        public static DataTable GetDictOrganizations(IBackgroundHandler bgHandler, int? link = null, DateTime? date = null, LoadDataContext context = null)
        {
            return s_proxy.GetDictOrganizationsAsync(context.DataSource, link, date).GetAwaiter().GetResult();
        }

        /// <summary>The values of the options <paramref name="codes"/> for the connected user (CODE, VALUE), from the data source of <paramref name="context"/>.</summary>
        public static DataTable GetCalculatedOptionsValues(IBackgroundHandler bgHandler, List<string> codes, LoadDataContext context)
        {
            return LoadDataModel2.GetCalculatedOptionsValues(bgHandler, codes, new LoadDataContext2(context.DataSource, context.IsExists));
        }

        /// <summary>The numeric value of the option <paramref name="code"/> for the user <paramref name="userLink"/> (null: the connected user).</summary>
        public static decimal? GetNumericOption(DataSource dataSource, string code, int? userLink)
        {
            return LoadDataModel2.GetNumericOption(null, code, userLink, new LoadDataContext2(dataSource));
        }

        /// <summary>The last message the long operation <paramref name="guid"/> left about how far it is.</summary>
        public static string GetStrProgressMessage(DataSource dataSource, Guid guid, LoadDataContext context)
        {
            return LoadDataModel2.GetStrProgressMessage(null, guid, new LoadDataContext2(dataSource));
        }
    }
}
