/*
 * Reads one internal-mail message by id. The message row comes first, and if none is found the
 * outcome's message stays null. Otherwise its addressees, files and related documents are read
 * with separate queries and added to it. ReadMessage turns a message row into MailData, and
 * MailGroupAdapter also uses it for rows that lack the signature columns. GetAddrGroupAsync lists
 * a message's addressees as a plain table.
 */
using System;
using System.Data;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Allabex.Core.Data;
using Allabex.Core.DomainObjects.Abstract.Adapters;
using Allabex.Core.DomainObjects.MailManager;
using Allabex.Core.DomainObjects.OutcomeIdentifiers.MailManager;
using Allabex.MailService.Common;
using Allabex.MailService.Common.Enums;

namespace Allabex.Core.DomainObjects.Adapters.MailManager
{
    /// <summary>
    /// One message of the internal mail (dbo.mail_messages) with its addressees
    /// (dbo.mail_addressees: the sender as type 0, the recipients as type 1), files
    /// (dbo.mail_files) and related documents (dbo.mail_documents).
    /// </summary>
    public class MailEditAdapter : BaseAdapter
    {
        public MailEditAdapter(IAdapterContext context) : base(context)
        {
        }

        /// <summary>
        /// The message of the identifier; the outcome's message is null when there is none.
        /// </summary>
        public async Task<MailEditOutcome> LoadOutcomeAsync(CommandArguments arguments, MailEditIdentifier identifier, CancellationToken cancellationToken = default)
        {
            // The queries each run on their own connection, with no transaction, so the four reads
            // are not one snapshot.
            var dbAccess = GetDbAccess(arguments);
            var settings = arguments.ConnectionSettings;
            var id = dbAccess.CreateParameter("id", identifier.ID);
            // The same filter text serves the three child queries. Each of them gets a new "id"
            // parameter, because a parameter object is not shared between commands.
            var where = " where mail_id = " + dbAccess.GetParameterPlaceholder(id.ParameterName);

            var messages = await dbAccess.ExecuteDataTableAsync(settings, null, CommandType.Text,
                "select id, mail_date, theme, body, state, mail_type, sign_hash, signature, signer, sign_serial, sign_period, sign_date from dbo.mail_messages where id = " +
                dbAccess.GetParameterPlaceholder(id.ParameterName), cancellationToken, id).ConfigureAwait(false);
            // An id with no row ends the load here, before any child table is queried.
            if (messages.Rows.Count == 0)
                return new MailEditOutcome();

            var message = ReadMessage(messages.Rows[0]);

            var addressees = await dbAccess.ExecuteDataTableAsync(settings, null, CommandType.Text,
                "select addressee_type, uid, addressee_name, address, is_system from dbo.mail_addressees" + where + " order by addressee_type, uid",
                cancellationToken, dbAccess.CreateParameter("id", identifier.ID)).ConfigureAwait(false);
            // Rows come sorted by type and then uid. Type 0 becomes the sender; any other type is
            // added as a recipient. If several type 0 rows exist, the last one is kept as the
            // sender.
            foreach (DataRow row in addressees.Rows)
            {
                var user = new MailUserInfoDto
                {
                    Uid = Convert.ToInt32(row["uid"]),
                    DisplayName = row["addressee_name"] as string,
                    ExternalMailAddress = row["address"] as string,
                    IsSystemUser = Convert.ToBoolean(row["is_system"])
                };
                if (Convert.ToInt32(row["addressee_type"]) == 0)
                    message.Sender = user;
                else
                    message.SendTo.Add(user);
            }

            // Files are ordered by id. A null data column gives a null byte array.
            var files = await dbAccess.ExecuteDataTableAsync(settings, null, CommandType.Text,
                "select id, name, data from dbo.mail_files" + where + " order by id", cancellationToken, dbAccess.CreateParameter("id", identifier.ID)).ConfigureAwait(false);
            message.AttachedFiles.AddRange(files.Rows.Cast<DataRow>().Select(row => new MailAttachedFileInfoDto
            {
                ID = Convert.ToInt32(row["id"]),
                Name = row["name"] as string,
                Data = row["data"] as byte[]
            }));

            // Documents carry no order, so their order follows the database.
            var documents = await dbAccess.ExecuteDataTableAsync(settings, null, CommandType.Text,
                "select obj_code, doc_id, name from dbo.mail_documents" + where, cancellationToken, dbAccess.CreateParameter("id", identifier.ID)).ConfigureAwait(false);
            message.RelatedDocuments.AddRange(documents.Rows.Cast<DataRow>().Select(row => new MailRelatedDocumentInfoDto
            {
                ObjCode = row["obj_code"] as string,
                Id = row["doc_id"] as string,
                Name = row["name"] as string
            }));

            return new MailEditOutcome { Message = message };
        }

        /// <summary>
        /// The addressees of the message: ADDRESSEE_TYPE (0 the sender, 1 a recipient),
        /// ADDRESSEE_NAME and ADDRESSEE_GROUP.
        /// </summary>
        public async Task<RelationalOutcome> GetAddrGroupAsync(CommandArguments arguments, int id, CancellationToken cancellationToken = default)
        {
            // Null names and groups come back as empty strings. The column names are upper-cased
            // for the callers of the outcome.
            var dbAccess = GetDbAccess(arguments);
            var pId = dbAccess.CreateParameter("id", id);
            var data = await dbAccess.ExecuteDataSetAsync(arguments.ConnectionSettings, null, CommandType.Text,
                "select addressee_type as \"ADDRESSEE_TYPE\", coalesce(addressee_name, '') as \"ADDRESSEE_NAME\", coalesce(addressee_group, '') as \"ADDRESSEE_GROUP\" " +
                "from dbo.mail_addressees where mail_id = " + dbAccess.GetParameterPlaceholder(pId.ParameterName) + " order by addressee_type, uid",
                0, cancellationToken, pId).ConfigureAwait(false);
            return new RelationalOutcome { Data = data };
        }

        /// <summary>
        /// A message of a row of dbo.mail_messages, without its addressees, files and documents.
        /// </summary>
        internal static MailData ReadMessage(DataRow row)
        {
            // State and type are cast from whatever integer is stored, with no range check. The
            // signature fields are read only when their columns exist, which lets rows without
            // them be read. Such rows come from MailGroupAdapter's query, and they leave the
            // signature texts null and the date at default. A null sign_date also gives default.
            return new MailData
            {
                ID = Convert.ToInt32(row["id"]),
                Date = Convert.ToDateTime(row["mail_date"]),
                Theme = row["theme"] as string,
                Body = row["body"] as string,
                State = (MailState)Convert.ToInt32(row["state"]),
                Type = (EmailType)Convert.ToInt32(row["mail_type"]),
                SignMailInfo = new SignMailInfo
                {
                    Hash = row.Table.Columns.Contains("sign_hash") ? row["sign_hash"] as string : null,
                    Signature = row.Table.Columns.Contains("signature") ? row["signature"] as string : null,
                    Signer = row.Table.Columns.Contains("signer") ? row["signer"] as string : null,
                    SignSerial = row.Table.Columns.Contains("sign_serial") ? row["sign_serial"] as string : null,
                    SignPeriod = row.Table.Columns.Contains("sign_period") ? row["sign_period"] as string : null,
                    SignDate = row.Table.Columns.Contains("sign_date") && row["sign_date"] is DateTime date ? date : default
                }
            };
        }
    }
}
