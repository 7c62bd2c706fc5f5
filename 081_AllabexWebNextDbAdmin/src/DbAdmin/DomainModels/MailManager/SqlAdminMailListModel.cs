/*
 * Reads the mail kept in the data source's database and removes it. GetDataAsync runs two queries:
 * the non-draft messages, newest first, and their addressees. It joins them in memory through a
 * dictionary keyed by message id, so each message gets its sender and its recipient list.
 * RemoveMailAsync runs one statement per message, either flagging the recipients' rows deleted or
 * deleting the message row.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.DomainObjects.MailManager;
using Allabex.Core.Multithreading;
using Allabex.DbClient;
using Allabex.MailService.Common;
using Allabex.MailService.Common.Enums;

namespace Allabex.DbAdmin.DomainModels.MailManager
{
    /// <summary>
    /// The mail held on the model's database (a message server): the messages that are not drafts,
    /// with their sender and recipients (mail tables of 087's sql/mail.sql); marking messages for
    /// deletion (every recipient's copy is marked deleted) and deleting them.
    /// </summary>
    public class SqlAdminMailListModel : BaseModel
    {
        private readonly DbAccessProvider m_dbAccessProvider;

        public SqlAdminMailListModel(BaseModelDeps baseModelDeps, DbAccessProvider dbAccessProvider) : base(baseModelDeps)
        {
            m_dbAccessProvider = dbAccessProvider;
        }

        public async Task<MailGroupOutcome> GetDataAsync(IProgress<ProgressInfo> progress = null, CancellationToken cancellationToken = default)
        {
            var dbAccess = m_dbAccessProvider.ResolveDbAccess(DataSource.DataSourceType);
            var settings = DataSource.ConnectionSettings;
            // Ties on mail_date are broken by id, so the order of Messages is fixed even for
            // messages sent at the same moment.
            var messages = await dbAccess.ExecuteDataTableAsync(settings, null, CommandType.Text,
                "select id, mail_date, theme, body, state, mail_type from dbo.mail_messages where not is_draft order by mail_date desc, id desc",
                cancellationToken).ConfigureAwait(false);
            // This query uses the same not-draft filter as the messages, so its mail_ids should
            // name messages read above. The ordering puts each message's sender (type 0) before
            // its recipients, which are sorted by uid.
            var addressees = await dbAccess.ExecuteDataTableAsync(settings, null, CommandType.Text,
                "select a.mail_id, a.addressee_type, a.uid, a.addressee_name, a.address, a.is_system from dbo.mail_addressees a " +
                "join dbo.mail_messages m on m.id = a.mail_id where not m.is_draft order by a.mail_id, a.addressee_type, a.uid",
                cancellationToken).ConfigureAwait(false);

            var outcome = new MailGroupOutcome();
            // Maps each message id to its MailData so the addressee rows can be attached without a
            // search.
            var byId = new Dictionary<int, MailData>();
            foreach (DataRow row in messages.Rows)
            {
                var message = new MailData
                {
                    ID = Convert.ToInt32(row["id"]),
                    Date = Convert.ToDateTime(row["mail_date"]),
                    Theme = row["theme"] as string,
                    Body = row["body"] as string,
                    State = (MailState)Convert.ToInt32(row["state"]),
                    Type = (EmailType)Convert.ToInt32(row["mail_type"])
                };
                byId[message.ID] = message;
                outcome.Messages.Add(message);
            }

            foreach (DataRow row in addressees.Rows)
            {
                // A mail_id that is not among the loaded messages, for instance one whose message
                // was written between the two queries, makes the indexer throw
                // KeyNotFoundException.
                var message = byId[Convert.ToInt32(row["mail_id"])];
                var user = new MailUserInfoDto
                {
                    Uid = Convert.ToInt32(row["uid"]),
                    DisplayName = row["addressee_name"] as string,
                    ExternalMailAddress = row["address"] as string,
                    IsSystemUser = Convert.ToBoolean(row["is_system"])
                };
                // Type 0 is the sender and any other value is a recipient; a second type-0 row for
                // the same message would replace the first sender.
                if (Convert.ToInt32(row["addressee_type"]) == 0)
                    message.Sender = user;
                else
                    message.SendTo.Add(user);
            }

            return outcome;
        }

        /// <summary>
        /// With markDel the recipients' copies of the messages are marked deleted; without it the
        /// messages are deleted with their addressees, files and documents.
        /// </summary>
        public async Task RemoveMailAsync(List<MailData> messages, bool markDel, CancellationToken cancellationToken = default)
        {
            var dbAccess = m_dbAccessProvider.ResolveDbAccess(DataSource.DataSourceType);
            // A null list is treated as empty, and nothing runs.
            foreach (var message in messages ?? Enumerable.Empty<MailData>())
            {
                var pId = dbAccess.CreateParameter("id", message.ID);
                // addressee_type = 1 selects only the recipient rows, so the sender's row keeps
                // its state and the message row itself stays.
                var text = markDel
                    ? "update dbo.mail_addressees set deleted = true where addressee_type = 1 and mail_id = " + dbAccess.GetParameterPlaceholder(pId.ParameterName)
                    : "delete from dbo.mail_messages where id = " + dbAccess.GetParameterPlaceholder(pId.ParameterName);
                // Each message goes in its own call on the data source's connection, so if one
                // fails, the earlier ones stay done and the later ones are not run.
                await dbAccess.ExecuteNonQueryAsync(DataSource.ConnectionSettings, null, CommandType.Text, text, cancellationToken, pId).ConfigureAwait(false);
            }
        }
    }
}
