using System.Collections.Generic;
using System.Data;
using System.Threading;
using System.Threading.Tasks;
using Allabex.Core.DomainObjects.Abstract.Adapters;

namespace Allabex.Core.DomainObjects.Adapters
{
    /// <summary>
    /// Documents offered for electronic signing and the signatures put on them, by object code and
    /// document link (tables dbo.sign_documents and dbo.sign_signatures).
    /// </summary>
    public class SignAdapter : BaseAdapter
    {
        public SignAdapter(IAdapterContext context) : base(context)
        {
        }

        /// <summary>
        /// The documents of the object with the given links (columns link, data, view_data, is_xml,
        /// file_path), in the order of the links; links without a document are left out.
        /// </summary>
        public async Task<DataTable> GetDocumentsAsync(string objCode, IEnumerable<string> links, CancellationToken cancellationToken)
        {
            return await SelectByLinksAsync("select link, data, view_data, is_xml, file_path from dbo.sign_documents where obj_code = {0} and link = {1}",
                objCode, links, cancellationToken).ConfigureAwait(false);
        }

        /// <summary>
        /// The signatures already put on the documents of the object with the given links (columns
        /// link, signature, signed_info_type, cert_serial, hash_alg_oid, signed_at), oldest first.
        /// </summary>
        public async Task<DataTable> GetSignaturesAsync(string objCode, IEnumerable<string> links, CancellationToken cancellationToken)
        {
            return await SelectByLinksAsync("select link, signature, signed_info_type, cert_serial, hash_alg_oid, signed_at from dbo.sign_signatures where obj_code = {0} and link = {1} order by id",
                objCode, links, cancellationToken).ConfigureAwait(false);
        }

        /// <summary>
        /// Keeps a signature of the document.
        /// </summary>
        public async Task SaveSignatureAsync(string objCode, string link, string signature, int signedInfoType, string certSerial, string hashAlgOid, CancellationToken cancellationToken)
        {
            var dbAccess = DbAccess;
            var parameters = new[]
            {
                dbAccess.CreateParameter("objCode", objCode),
                dbAccess.CreateParameter("link", link),
                dbAccess.CreateParameter("signature", signature),
                dbAccess.CreateParameter("signedInfoType", signedInfoType),
                dbAccess.CreateParameter("certSerial", (object)certSerial ?? System.DBNull.Value),
                dbAccess.CreateParameter("hashAlgOid", (object)hashAlgOid ?? System.DBNull.Value)
            };
            var text = "insert into dbo.sign_signatures (obj_code, link, signature, signed_info_type, cert_serial, hash_alg_oid) values (" +
                       string.Join(", ", System.Linq.Enumerable.Select(parameters, p => dbAccess.GetParameterPlaceholder(p.ParameterName))) + ")";
            await dbAccess.ExecuteNonQueryAsync(DataSource.ConnectionSettings, null, CommandType.Text, text, cancellationToken, parameters).ConfigureAwait(false);
        }

        private async Task<DataTable> SelectByLinksAsync(string format, string objCode, IEnumerable<string> links, CancellationToken cancellationToken)
        {
            var dbAccess = DbAccess;
            DataTable result = null;
            foreach (var link in links)
            {
                var cObj = dbAccess.CreateParameter("objCode", objCode);
                var cLink = dbAccess.CreateParameter("link", link);
                var text = string.Format(format, dbAccess.GetParameterPlaceholder(cObj.ParameterName), dbAccess.GetParameterPlaceholder(cLink.ParameterName));
                var table = await dbAccess.ExecuteDataTableAsync(DataSource.ConnectionSettings, null, CommandType.Text, text, cancellationToken, cObj, cLink).ConfigureAwait(false);
                if (result == null)
                    result = table;
                else
                    result.Merge(table);
            }
            return result ?? new DataTable();
        }
    }
}
