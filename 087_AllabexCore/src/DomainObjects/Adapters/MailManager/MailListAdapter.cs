/*
 * Writes and reads the internal mail of the connection's user in dbo.mail_messages,
 * dbo.mail_addressees, dbo.mail_files and dbo.mail_documents. Addressee type 0 is the sender and
 * type 1 a recipient. Confirming and hiding mail only change flags on the user's recipient row,
 * while removing from other folders or resending deletes message rows. SendMailAsync inserts a
 * message and all its child rows in one transaction. CheckMailAsync loads through MailEditAdapter
 * and compares stored and recomputed hashes. Every statement takes its values as parameters,
 * written in through the provider's placeholder by Ph.
 */
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Allabex.Core.Data;
using Allabex.Core.DomainObjects.Abstract.Adapters;
using Allabex.Core.DomainObjects.OutcomeIdentifiers.MailManager;
using Allabex.Core.DomainObjects.Results;
using Allabex.DbClient;
using Allabex.MailService.Common;
using Allabex.MailService.Common.Enums;
using Allabex.MailService.Common.Utils;

namespace Allabex.Core.DomainObjects.Adapters.MailManager
{
    /// <summary>
    /// The internal mail of the user of the arguments' connection (its UserId): sending, reading,
    /// marking, removing and checking the signature of messages (tables of sql/mail.sql).
    /// </summary>
    public class MailListAdapter : BaseAdapter
    {
        public MailListAdapter(IAdapterContext context) : base(context)
        {
        }

        /// <summary>
        /// Marks the messages read by the user.
        /// </summary>
        public async Task<QueryResult> ConfirmMailAsync(CommandArguments arguments, List<int> ids, CancellationToken cancellationToken = default)
        {
            // Each id runs its own update outside any transaction, so an update that succeeds
            // stays done even if a later one fails.
            var dbAccess = GetDbAccess(arguments);
            var changed = 0;
            foreach (var id in ids)
            {
                var pId = dbAccess.CreateParameter("id", id);
                var pUser = dbAccess.CreateParameter("uid", arguments.ConnectionSettings.UserId);
                // Only the user's own recipient row changes. For a message the user only sent,
                // nothing changes and 0 is added.
                changed += await dbAccess.ExecuteNonQueryAsync(arguments.ConnectionSettings, null, CommandType.Text,
                    $"update dbo.mail_addressees set is_read = true where addressee_type = 1 and mail_id = {Ph(dbAccess, pId)} and uid = {Ph(dbAccess, pUser)}",
                    cancellationToken, pId, pUser).ConfigureAwait(false);
            }
            // The message is the total of rows changed. For example, ids [5, 7] where the user
            // received only 5 give "1". An empty list gives "0".
            return new QueryResult(0) { Message = changed.ToString() };
        }

        /// <summary>
        /// Removes the messages from the folder: from the inbox (Income) the user's copy is marked
        /// deleted; from the other folders the messages the user sent are deleted.
        /// </summary>
        public async Task<QueryResult> RemoveMailAsync(CommandArguments arguments, List<MailData> mails, EmailType type, CancellationToken cancellationToken = default)
        {
            var dbAccess = GetDbAccess(arguments);
            // Without a user id (the news account's connection, CPanel/DeleteNews) the user of the connection's login, as the mailbox reads it.
            var userId = arguments.ConnectionSettings.UserId;
            var pLogin = dbAccess.CreateParameter("login", arguments.ConnectionSettings.UserName ?? string.Empty);
            // dbo.user_id's answer is used only when it comes back as an int. A null or any other
            // type leaves the user id at 0.
            if (userId == 0 && await dbAccess.ExecuteScalarAsync(arguments.ConnectionSettings, null, null, CommandType.Text,
                    $"select dbo.user_id({Ph(dbAccess, pLogin)})", cancellationToken, pLogin).ConfigureAwait(false) is int loginId)
                userId = loginId;
            foreach (var mail in mails)
            {
                var pId = dbAccess.CreateParameter("id", mail.ID);
                var pUser = dbAccess.CreateParameter("uid", userId);
                // For the inbox, only the user's recipient row is flagged as deleted, so other
                // recipients and the sender keep the message. For any other folder, the message
                // row is deleted, but only when the user is its sender. Otherwise nothing happens.
                var text = type == EmailType.Income
                    ? $"update dbo.mail_addressees set deleted = true where addressee_type = 1 and mail_id = {Ph(dbAccess, pId)} and uid = {Ph(dbAccess, pUser)}"
                    : $"delete from dbo.mail_messages where id = {Ph(dbAccess, pId)} and exists (select 1 from dbo.mail_addressees a where a.mail_id = dbo.mail_messages.id and a.addressee_type = 0 and a.uid = {Ph(dbAccess, pUser)})";
                await dbAccess.ExecuteNonQueryAsync(arguments.ConnectionSettings, null, CommandType.Text, text, cancellationToken, pId, pUser).ConfigureAwait(false);
            }
            // The result is 0 even when no row matched.
            return new QueryResult(0);
        }

        /// <summary>
        /// Sets the importance (MailState number) of the message.
        /// </summary>
        public async Task<QueryResult> SetStatusAsync(CommandArguments arguments, int id, string status, CancellationToken cancellationToken = default)
        {
            var dbAccess = GetDbAccess(arguments);
            // A status that is not an integer throws a FormatException before any query runs.
            var pState = dbAccess.CreateParameter("state", int.Parse(status));
            var pId = dbAccess.CreateParameter("id", id);
            var changed = await dbAccess.ExecuteNonQueryAsync(arguments.ConnectionSettings, null, CommandType.Text,
                $"update dbo.mail_messages set state = {Ph(dbAccess, pState)} where id = {Ph(dbAccess, pId)}", cancellationToken, pState, pId).ConfigureAwait(false);
            // Code 1 means no message has that id; 0 means the state was written.
            return new QueryResult(changed == 0 ? 1 : 0);
        }

        /// <summary>
        /// The unread messages of the user's inbox, one row each with its STATE.
        /// </summary>
        public async Task<RelationalOutcome> GetNoReadIncomeStatеListAsync(CommandArguments arguments, CancellationToken cancellationToken = default)
        {
            var dbAccess = GetDbAccess(arguments);
            var pUser = dbAccess.CreateParameter("uid", arguments.ConnectionSettings.UserId);
            // A message counts when the user is a recipient who has neither read nor deleted it
            // and it is not a draft.
            var data = await dbAccess.ExecuteDataSetAsync(arguments.ConnectionSettings, null, CommandType.Text,
                "select m.id as \"ID\", m.state as \"STATE\" from dbo.mail_messages m join dbo.mail_addressees a on a.mail_id = m.id " +
                $"where a.addressee_type = 1 and a.uid = {Ph(dbAccess, pUser)} and not a.is_read and not a.deleted and not m.is_draft",
                0, cancellationToken, pUser).ConfigureAwait(false);
            return new RelationalOutcome { Data = data };
        }

        /// <summary>
        /// The check of the message's signature: none without a signature; correct when the hash
        /// signed is the hash of the message as stored, else not correct.
        /// </summary>
        public async Task<SignMailInfoResult> CheckMailAsync(CommandArguments arguments, int id, CancellationToken cancellationToken = default)
        {
            // The message is loaded through MailEditAdapter, so the hash is checked against
            // exactly what was stored.
            var message = (await new MailEditAdapter(Context).LoadOutcomeAsync(arguments, new MailEditIdentifier { ID = id }, cancellationToken).ConfigureAwait(false)).Message;
            var info = message?.SignMailInfo ?? new SignMailInfo();
            // A missing message or an empty signature gives the status None, with no hash check.
            if (message == null || string.IsNullOrEmpty(info.Signature))
            {
                info.SignStatus = MailSignStatus.None;
                return new SignMailInfoResult(info);
            }

            // The stored hash is compared with the hash MailDataUtils.GetHash computes from the
            // loaded message.
            var correct = info.Hash == MailDataUtils.GetHash(message);
            info.SignStatus = correct ? MailSignStatus.IsCorrect : MailSignStatus.IsNotCorrect;
            // A text goes with each outcome, matching the status set above.
            info.SignStatusText = correct ? "Подпись соответствует письму." : "Письмо изменено после подписания.";
            return new SignMailInfoResult(info);
        }

        /// <summary>
        /// Saves the message with its addressees, files and related documents (a message with an id
        /// of its own replaces that one); a draft is kept but not delivered. Gives the id of the
        /// message as the result's message.
        /// </summary>
        public async Task<QueryResult> SendMailAsync(CommandArguments arguments, MailData mailData, bool isDraft = false, CancellationToken cancellationToken = default)
        {
            var dbAccess = GetDbAccess(arguments);
            var settings = arguments.ConnectionSettings;
            // Every statement below passes this connection and transaction, so the save is kept
            // only if the commit is reached.
            using (var connection = await dbAccess.GetOpenConnectionAsync(settings, cancellationToken).ConfigureAwait(false))
            using (var transaction = await dbAccess.BeginTransactionAsync(settings, connection, cancellationToken).ConfigureAwait(false))
            {
                // Resaving deletes the old row first. The insert then gets a new id, so the
                // message's old id is not kept.
                if (mailData.ID > 0)
                {
                    var pOld = dbAccess.CreateParameter("id", mailData.ID);
                    await dbAccess.ExecuteNonQueryAsync(settings, connection, transaction, CommandType.Text,
                        $"delete from dbo.mail_messages where id = {Ph(dbAccess, pOld)}", cancellationToken, pOld).ConfigureAwait(false);
                }

                // Without signature info, every signature column is stored as null.
                var sign = mailData.SignMailInfo ?? new SignMailInfo();
                var message = new[]
                {
                    dbAccess.CreateParameter("theme", (object)mailData.Theme ?? System.DBNull.Value),
                    dbAccess.CreateParameter("body", (object)mailData.Body ?? System.DBNull.Value),
                    dbAccess.CreateParameter("state", (int)mailData.State),
                    dbAccess.CreateParameter("mail_type", (int)mailData.Type),
                    dbAccess.CreateParameter("is_draft", isDraft),
                    dbAccess.CreateParameter("sign_hash", (object)sign.Hash ?? System.DBNull.Value),
                    dbAccess.CreateParameter("signature", (object)sign.Signature ?? System.DBNull.Value),
                    dbAccess.CreateParameter("signer", (object)sign.Signer ?? System.DBNull.Value),
                    dbAccess.CreateParameter("sign_serial", (object)sign.SignSerial ?? System.DBNull.Value),
                    dbAccess.CreateParameter("sign_period", (object)sign.SignPeriod ?? System.DBNull.Value),
                    dbAccess.CreateParameter("sign_date", sign.SignDate == default ? System.DBNull.Value : sign.SignDate)
                };
                // The placeholders follow the array's order, which must match the column list.
                // "returning id" gives the new row's id as a scalar.
                var id = System.Convert.ToInt32(await dbAccess.ExecuteScalarAsync(settings, connection, transaction, CommandType.Text,
                    "insert into dbo.mail_messages (theme, body, state, mail_type, is_draft, sign_hash, signature, signer, sign_serial, sign_period, sign_date) values (" +
                    string.Join(", ", message.Select(p => Ph(dbAccess, p))) + ") returning id", cancellationToken, message).ConfigureAwait(false));

                // Without a sender, the connection's user id and name are used.
                var sender = mailData.Sender ?? new MailUserInfoDto { Uid = settings.UserId, DisplayName = settings.UserName };
                // The sender is written as type 0 and each recipient as type 1, the types the
                // readers in MailEditAdapter and GetNoReadIncomeStatеListAsync expect.
                await AddAddresseeAsync(dbAccess, settings, connection, transaction, id, 0, sender, cancellationToken).ConfigureAwait(false);
                foreach (var recipient in mailData.SendTo)
                    await AddAddresseeAsync(dbAccess, settings, connection, transaction, id, 1, recipient, cancellationToken).ConfigureAwait(false);

                foreach (var file in mailData.AttachedFiles)
                {
                    // A file's name is sent as given; only null data is changed to a database
                    // null.
                    var file_ = new[] { dbAccess.CreateParameter("mail_id", id), dbAccess.CreateParameter("name", file.Name), dbAccess.CreateParameter("data", (object)file.Data ?? System.DBNull.Value) };
                    await dbAccess.ExecuteNonQueryAsync(settings, connection, transaction, CommandType.Text,
                        $"insert into dbo.mail_files (mail_id, name, data) values ({string.Join(", ", file_.Select(p => Ph(dbAccess, p)))})", cancellationToken, file_).ConfigureAwait(false);
                }

                foreach (var document in mailData.RelatedDocuments)
                {
                    var document_ = new[]
                    {
                        dbAccess.CreateParameter("mail_id", id), dbAccess.CreateParameter("obj_code", (object)document.ObjCode ?? System.DBNull.Value),
                        dbAccess.CreateParameter("doc_id", (object)document.Id ?? System.DBNull.Value), dbAccess.CreateParameter("name", (object)document.Name ?? System.DBNull.Value)
                    };
                    await dbAccess.ExecuteNonQueryAsync(settings, connection, transaction, CommandType.Text,
                        $"insert into dbo.mail_documents (mail_id, obj_code, doc_id, name) values ({string.Join(", ", document_.Select(p => Ph(dbAccess, p)))})", cancellationToken, document_).ConfigureAwait(false);
                }

                // The commit comes only after every insert. A failure before it leaves the
                // transaction uncommitted, and it is then disposed.
                await dbAccess.CommitTransactionAsync(settings, transaction, cancellationToken).ConfigureAwait(false);
                // The new id is written back into the caller's object, so a later resave deletes
                // this row.
                mailData.ID = id;
                return new QueryResult(0) { Message = id.ToString() };
            }
        }

        /// <summary>
        /// A printable page of the rows given: the first row is the header of the table, each
        /// further row one line of it.
        /// </summary>
        public Task<HtmlResult> GetMailMessageDocAsync(CommandArguments arguments, List<string[]> values, CancellationToken cancellationToken = default)
        {
            // The first row gives header cells and each further row gives data cells. An empty
            // list gives an empty table.
            var html = new StringBuilder("<table border=\"1\" cellspacing=\"0\" cellpadding=\"4\">");
            for (var i = 0; i < values.Count; i++)
            {
                var cell = i == 0 ? "th" : "td";
                html.Append("<tr>");
                foreach (var value in values[i])
                    html.Append('<').Append(cell).Append('>').Append(WebUtility.HtmlEncode(value ?? string.Empty)).Append("</").Append(cell).Append('>');
                html.Append("</tr>");
            }
            html.Append("</table>");
            return Task.FromResult(new HtmlResult(html.ToString())
            {
                HtmlHeader = "<html><head><meta charset=\"utf-8\"></head><body>",
                HtmlFooter = "</body></html>"
            });
        }

        /// <summary>
        /// Adds one addressee row inside the caller's transaction. The task it returns gives the
        /// row count and is awaited by the caller.
        /// </summary>
        private static Task<int> AddAddresseeAsync(DbAccess dbAccess, DbClient.ConnectionSettings settings, DbConnection connection, DbTransaction transaction,
            int mailId, int addresseeType, MailUserInfoDto user, CancellationToken cancellationToken)
        {
            var parameters = new[]
            {
                dbAccess.CreateParameter("mail_id", mailId),
                dbAccess.CreateParameter("addressee_type", addresseeType),
                dbAccess.CreateParameter("uid", user.Uid),
                dbAccess.CreateParameter("addressee_name", (object)user.DisplayName ?? System.DBNull.Value),
                dbAccess.CreateParameter("address", (object)user.ExternalMailAddress ?? System.DBNull.Value),
                dbAccess.CreateParameter("is_system", user.IsSystemUser)
            };
            return dbAccess.ExecuteNonQueryAsync(settings, connection, transaction, CommandType.Text,
                $"insert into dbo.mail_addressees (mail_id, addressee_type, uid, addressee_name, address, is_system) values ({string.Join(", ", parameters.Select(p => Ph(dbAccess, p)))})",
                cancellationToken, parameters);
        }

        /// <summary>
        /// Gives the provider's placeholder text for the parameter's name, so the SQL matches how
        /// parameters are bound.
        /// </summary>
        private static string Ph(DbAccess dbAccess, DbParameter parameter)
        {
            return dbAccess.GetParameterPlaceholder(parameter.ParameterName);
        }
    }
}
