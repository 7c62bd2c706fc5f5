using System.Threading;
using System.Threading.Tasks;
using Allabex.Core.Data;
using Allabex.Core.DomainObjects.Abstract.Adapters;

namespace Allabex.Core.DomainObjects.Adapters
{
    /// <summary>
    /// Users' certificates kept in the database: an operation (approve, unblock) on the certificate
    /// of a link runs dbo.certificate_operation, which answers the message for the user.
    /// </summary>
    public class CertificateAdapter : BaseAdapter
    {
        public CertificateAdapter(IAdapterContext context) : base(context)
        {
        }

        /// <summary>
        /// Runs the operation on the certificate of the link on the connection of the arguments;
        /// the answer is the message of the database.
        /// </summary>
        public async Task<string> OperationAsync(CommandArguments arguments, string link, CertificateMode mode, CancellationToken cancellationToken = default)
        {
            var dbAccess = GetDbAccess(arguments);
            var vLink = dbAccess.CreateParameter("vLink", link);
            var vMode = dbAccess.CreateParameter("vMode", mode.ToString());
            var call = $"dbo.certificate_operation({dbAccess.GetParameterPlaceholder(vLink.ParameterName)}, {dbAccess.GetParameterPlaceholder(vMode.ParameterName)})";
            var result = await dbAccess.ExecuteScalarFunctionAsync(arguments.ConnectionSettings, null, null, call, cancellationToken, vLink, vMode).ConfigureAwait(false);
            return result is System.DBNull ? null : result as string;
        }
    }
}
