using System.Data;
using Allabex.Core.DomainObjects.Abstract.Adapters;
using Allabex.Core.DomainObjects.Adapters;

namespace Allabex.Core.DomainObjects.Adapters.EOD;

/// <summary>
/// The PDF copies of the exchanged documents (dbo.eod_document_pdfs), by object code and link.
/// </summary>
public class PDFAdapter : BaseAdapter
{
    public PDFAdapter(IAdapterContext context) : base(context)
    {
    }

    /// <summary>
    /// The PDF of the document; null when the document has none.
    /// </summary>
    public async Task<byte[]> GetPdfAsync(string objCode, string link, CancellationToken cancellationToken)
    {
        var dbAccess = DbAccess;
        var pObj = dbAccess.CreateParameter("objCode", objCode);
        var pLink = dbAccess.CreateParameter("link", link);
        var pdf = await dbAccess.ExecuteScalarAsync(DataSource.ConnectionSettings, null, null, CommandType.Text,
            $"select pdf from dbo.eod_document_pdfs where obj_code = {dbAccess.GetParameterPlaceholder(pObj.ParameterName)} and link = {dbAccess.GetParameterPlaceholder(pLink.ParameterName)}",
            cancellationToken, pObj, pLink).ConfigureAwait(false);
        return pdf as byte[];
    }
}
