using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using System.Threading;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.DomainObjects;
using Allabex.Core.Multithreading;
using Allabex.Svod.DomainModels.Abstract;
using Allabex.Svod.DomainModels.Dictionary.Abstract;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Abstract;
using Allabex.Svod.Utils.Structures;
using Allabex.Utilities.Serialization;

namespace Allabex.Svod.DomainModels.Admin
{
    /// <summary>
    /// The model of the list of the users of the users' administration: the records of its entity
    /// and the group operations on the users picked: blocking and restoring (dbo.lock_users, by
    /// the operation's code), clearing their rights (dbo.clear_user_rights), the logins of those
    /// with signature levels, checked before a delete (dbo.check_users_before_delete), and the
    /// delete itself (dbo.delete_users). The procedures are those of user_admin_list.sql.
    /// </summary>
    public class UserAdmModel : BaseDictionaryModel
    {
        private readonly LoadDataProxy m_loadDataProxy;

        public UserAdmModel(BaseModelDeps baseModelDeps, LoadDataProxy loadDataProxy)
            : base(baseModelDeps, loadDataProxy)
        {
            m_loadDataProxy = loadDataProxy;
        }

        /// <summary>
        /// Blocks or restores the users (USER_LIST_BLOCK_MENU, _BLOCK_USER, _RESTORE_USER,
        /// _BLOCK_LOGIN, _RESTORE_LOGIN) one by one until cancelled; the protocol tells what was
        /// done to each of them.
        /// </summary>
        public HtmlResult LockUsers(string operationCode, List<int> userLinks, CancellationToken cancellationToken)
        {
            var protocol = new StringBuilder();
            foreach (var link in userLinks ?? new List<int>())
            {
                if (cancellationToken.IsCancellationRequested)
                    break;
                var table = Execute("dbo.lock_users", cancellationToken, new SerializableDictionary<string, int?> { { "user_link", link } },
                    new SerializableDictionary<string, string> { { "operation_code", operationCode } });
                foreach (DataRow row in table.Rows)
                    protocol.Append("<p>").Append(System.Net.WebUtility.HtmlEncode(string.Join(": ", row.ItemArray.Select(v => v?.ToString())))).Append("</p>");
            }
            return protocol.Length == 0 ? null : new HtmlResult(protocol.ToString());
        }

        /// <summary>
        /// <see cref="LockUsers(string, List{int}, CancellationToken)"/> for a background operation that
        /// names its server commands by <paramref name="cancelToken"/>; nothing here cancels by that
        /// token, so the run goes through all the users.
        /// </summary>
        public HtmlResult LockUsers(string operationCode, List<int> userLinks, Guid cancelToken)
        {
            return LockUsers(operationCode, userLinks, CancellationToken.None);
        }

        /// <summary>Clears the rights of the users named (the kinds marked: budget tree, dictionaries, forms, statuses).</summary>
        public SvodSaveResult ClearUserRights(IBackgroundHandler backgroundHandler, List<int> userLinks, object clearBudgetTree, object clearDictions,
            object clearForms, object clearStatuses)
        {
            var table = Execute("dbo.clear_user_rights", CancellationToken.None, new SerializableDictionary<string, int?>
                {
                    { "clear_budget_tree", Flag(clearBudgetTree) },
                    { "clear_dictions", Flag(clearDictions) },
                    { "clear_forms", Flag(clearForms) },
                    { "clear_statuses", Flag(clearStatuses) }
                },
                new SerializableDictionary<string, string> { { "user_links", string.Join(",", userLinks ?? new List<int>()) } });
            return ToSaveResult(table, "dbo.clear_user_rights");
        }

        /// <summary>The logins of the users picked who have signature levels.</summary>
        public List<string> CheckUsersBeforeDelete(IBackgroundHandler backgroundHandler, List<int> userLinks)
        {
            var table = Execute("dbo.check_users_before_delete", CancellationToken.None, null,
                new SerializableDictionary<string, string> { { "user_links", string.Join(",", userLinks ?? new List<int>()) } });
            return table.Rows.Cast<DataRow>().Select(r => r[0]?.ToString()).ToList();
        }

        /// <summary>Deletes the users picked (the run is tagged with <paramref name="guid"/>).</summary>
        public SvodSaveResult DeleteUsers(IBackgroundHandler backgroundHandler, List<int> userLinks, System.Guid? guid)
        {
            var table = Execute("dbo.delete_users", CancellationToken.None, null, new SerializableDictionary<string, string>
            {
                { "user_links", string.Join(",", userLinks ?? new List<int>()) },
                { "guid", guid?.ToString() }
            });
            return ToSaveResult(table, "dbo.delete_users");
        }

        private static int? Flag(object value)
        {
            return value == null ? 0 : System.Convert.ToBoolean(value) ? 1 : 0;
        }

        /// <summary>The result of a procedure that returns its errors (an empty table: none).</summary>
        private static SvodSaveResult ToSaveResult(DataTable table, string procedure)
        {
            return new SvodSaveResult
            {
                ErrorID = table.Rows.Count > 0 ? 1 : 0,
                ReportOutputTable = table.Rows.Count > 0 ? table : null,
                OutputDataSet = table.DataSet ?? new DataSet { Tables = { table } },
                StoredProcedureName = procedure
            };
        }

        private DataTable Execute(string procedure, CancellationToken cancellationToken, SerializableDictionary<string, int?> intParams,
            SerializableDictionary<string, string> stringParams)
        {
            return m_loadDataProxy.GetDataTableAsync(DictionaryDataSource, new LoadDataIdentifier
            {
                EntityID = "SVOD_USER_LIST",
                StoredProcedure = procedure,
                StoredProcedureIntParams = intParams,
                StoredProcedureStringParams = stringParams
            }, cancellationToken).GetAwaiter().GetResult();
        }
    }
}
