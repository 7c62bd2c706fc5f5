/*
 * Reports which server and database the arguments' connection points to and how many rows
 * dbo.mail_messages holds there.
 */
using System;
using System.Data;
using System.Threading;
using System.Threading.Tasks;
using Allabex.Core.Data;
using Allabex.Core.DomainObjects.Abstract.Adapters;
using Allabex.Core.DomainObjects.MailManager;
using Allabex.Core.DomainObjects.OutcomeIdentifiers;

namespace Allabex.Core.DomainObjects.Adapters.MailManager
{
    /// <summary>
    /// The database of the internal mail of the arguments' connection.
    /// </summary>
    public class MailDbInfoAdapter : BaseAdapter
    {
        public MailDbInfoAdapter(IAdapterContext context) : base(context)
        {
        }

        public async Task<MailDbInfo> LoadOutcomeAsync(CommandArguments arguments, EmptyIdentifier identifier, CancellationToken cancellationToken = default)
        {
            var dbAccess = GetDbAccess(arguments);
            // Counts every message in the table, whatever its user or state.
            var count = await dbAccess.ExecuteScalarAsync(arguments.ConnectionSettings, null, null, CommandType.Text,
                "select count(*) from dbo.mail_messages", cancellationToken).ConfigureAwait(false);
            // Server and database are copied from the settings, not read from the database.
            // Convert.ToInt32 accepts the count whether the provider gives it as int or long, and
            // it throws if the count exceeds int.MaxValue.
            return new MailDbInfo
            {
                Server = arguments.ConnectionSettings.Server,
                DataBase = arguments.ConnectionSettings.DataBase,
                MessagesCount = Convert.ToInt32(count)
            };
        }
    }
}
