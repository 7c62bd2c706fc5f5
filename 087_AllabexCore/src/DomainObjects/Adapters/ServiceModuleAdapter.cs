/*
 * Dispatches service operations on an object's records by mode. The one handled mode,
 * "EDS_DELETE", deletes the signature rows of the object whose link is among the given links, then
 * returns code 0 with the deleted-row count as text. Any other mode throws NotSupportedException.
 */
using System;
using System.Data;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Allabex.Core.Data;
using Allabex.Core.DomainObjects.Abstract.Adapters;
using Allabex.Core.DomainObjects.OutcomeIdentifiers;

namespace Allabex.Core.DomainObjects.Adapters
{
    /// <summary>
    /// Service operations on records of an object. "EDS_DELETE" removes the electronic signatures of
    /// the records (dbo.eds_signatures).
    /// </summary>
    public class ServiceModuleAdapter : BaseAdapter
    {
        public ServiceModuleAdapter(IAdapterContext context) : base(context)
        {
        }

        /// <summary>
        /// Runs the operation of the identifier's mode; the result is the number of records it touched.
        /// </summary>
        public async Task<QueryResult> ServiceModuleAsync(ServiceModuleIdentifier identifier, CancellationToken cancellationToken = default)
        {
            switch (identifier.Mode)
            {
                case "EDS_DELETE":
                    var dbAccess = DbAccess;
                    var objCode = dbAccess.CreateParameter("obj_code", identifier.ObjectCode);
                    // The links travel as one comma-joined parameter, and string_to_array splits
                    // them back on the server. For example, {"12","15"} becomes "12,15" and
                    // matches links 12 and 15. Null Links gives an empty string, which splits to
                    // an empty array and deletes nothing.
                    var links = dbAccess.CreateParameter("links", string.Join(",", identifier.Links ?? Enumerable.Empty<string>()));
                    var text = "delete from dbo.eds_signatures where obj_code = " + dbAccess.GetParameterPlaceholder(objCode.ParameterName) +
                               " and link::text = any(string_to_array(" + dbAccess.GetParameterPlaceholder(links.ParameterName) + ", ','))";
                    // The count is the number of rows the delete removed.
                    var count = await dbAccess.ExecuteNonQueryAsync(DataSource.ConnectionSettings, null, CommandType.Text, text, cancellationToken, objCode, links)
                        .ConfigureAwait(false);
                    return new QueryResult(0, count.ToString());
                default:
                    throw new NotSupportedException($"Операция {identifier.Mode} не поддерживается");
            }
        }
    }
}
