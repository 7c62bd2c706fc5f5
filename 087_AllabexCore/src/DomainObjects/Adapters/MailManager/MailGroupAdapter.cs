using System;
using System.Data;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Allabex.Core.Data;
using Allabex.Core.DomainObjects.Abstract.Adapters;
using Allabex.Core.DomainObjects.MailManager;
using Allabex.MailService.Common;

namespace Allabex.Core.DomainObjects.Adapters.MailManager
{
    /// <summary>
    /// The mailbox of the user of the arguments' connection (its UserId, else its login's): the messages the user
    /// received and has not deleted, and those the user sent (but not one sent to the user and deleted there), newest first.
    /// </summary>
    public class MailGroupAdapter : BaseAdapter
    {
        public MailGroupAdapter(IAdapterContext context) : base(context)
        {
        }

        /// <summary>
        /// The mailbox. The first argument, when given, is the stamp of the previous load (ticks;
        /// -1 for all): only the messages newer than it are given.
        /// </summary>
        public async Task<MailGroupOutcome> LoadOutcomeAsync(CommandArguments arguments, CancellationToken cancellationToken = default)
        {
            var dbAccess = GetDbAccess(arguments);
            var stamp = arguments.Length > 0 && arguments[0] != null ? Convert.ToInt64(arguments[0]) : -1L;
            var since = stamp > 0 ? new DateTime(stamp) : DateTime.MinValue;
            var now = DateTime.Now;

            // Without a user id (the news account's connection) the mailbox of the connection's login, as CPanel/CreateNews writes it.
            var userId = arguments.ConnectionSettings.UserId;
            var pLogin = dbAccess.CreateParameter("login", arguments.ConnectionSettings.UserName ?? string.Empty);
            if (userId == 0 && await dbAccess.ExecuteScalarAsync(arguments.ConnectionSettings, null, null, CommandType.Text,
                    $"select dbo.user_id({dbAccess.GetParameterPlaceholder(pLogin.ParameterName)})", cancellationToken, pLogin).ConfigureAwait(false) is int loginId)
                userId = loginId;
            var pUser = dbAccess.CreateParameter("uid", userId);
            var pSince = dbAccess.CreateParameter("since", since);
            var table = await dbAccess.ExecuteDataTableAsync(arguments.ConnectionSettings, null, CommandType.Text,
                "select m.id, m.mail_date, m.theme, m.body, m.state, m.mail_type, " +
                "s.uid as sender_uid, s.addressee_name as sender_name, s.is_system as sender_system " +
                "from dbo.mail_messages m left join dbo.mail_addressees s on s.mail_id = m.id and s.addressee_type = 0 " +
                $"where m.mail_date > {dbAccess.GetParameterPlaceholder(pSince.ParameterName)} and (s.uid = {dbAccess.GetParameterPlaceholder(pUser.ParameterName)} " +
                $"and not exists (select 1 from dbo.mail_addressees d where d.mail_id = m.id and d.addressee_type = 1 and d.deleted and d.uid = {dbAccess.GetParameterPlaceholder(pUser.ParameterName)}) " +
                "or exists (select 1 from dbo.mail_addressees r where r.mail_id = m.id and r.addressee_type = 1 and not r.deleted " +
                $"and r.uid = {dbAccess.GetParameterPlaceholder(pUser.ParameterName)})) order by m.mail_date desc, m.id desc",
                cancellationToken, pSince, pUser).ConfigureAwait(false);

            return new MailGroupOutcome
            {
                Stamp = now.Ticks,
                Messages = table.Rows.Cast<DataRow>().Select(row =>
                {
                    var message = MailEditAdapter.ReadMessage(row);
                    if (!(row["sender_uid"] is DBNull))
                        message.Sender = new MailUserInfoDto
                        {
                            Uid = Convert.ToInt32(row["sender_uid"]),
                            DisplayName = row["sender_name"] as string,
                            IsSystemUser = Convert.ToBoolean(row["sender_system"])
                        };
                    return message;
                }).ToList()
            };
        }
    }
}
