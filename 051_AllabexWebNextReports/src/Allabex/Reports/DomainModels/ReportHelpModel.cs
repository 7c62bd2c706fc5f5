using System.Text;
using Allabex.Core.Data;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.DomainObjects;
using Allabex.Core.DomainObjects.Report;
using Allabex.Reports.DomainObjects.Adapters;
using MKS.XtraPrinting;
using MKS.XtraRichEdit;

namespace Allabex.Reports.DomainModels
{
    /// <summary>
    /// The signatures of printed documents: read from the documents' signatures (dbo.eds_signatures), and
    /// written after a text document's text in a PDF copy beside it.
    /// </summary>
    public class ReportHelpModel : BaseModel, IReportHelpModel
    {
        private readonly IProxy<ReportSignListAdapter> m_signListProxy;

        public ReportHelpModel(BaseModelDeps baseModelDeps, IProxy<ReportSignListAdapter> signListProxy) : base(baseModelDeps)
        {
            m_signListProxy = signListProxy;
        }

        public async Task<List<CertInfo>> GetCertAsync(ResportSignParam param, DataSource dataSource, CancellationToken cancellationToken = default)
        {
            var result = await m_signListProxy.ExecuteAsync(a => a.GetCertInfoAsync(param, cancellationToken), cancellationToken).ConfigureAwait(false);
            return result.CertInfoList;
        }

        /// <summary>
        /// A PDF of the file's text (an RTF or text file) followed by a line a signature; its name comes back.
        /// </summary>
        public async Task<FileTransfer> AddCertInfoAsync(CertFileInfo certFileInfo, CancellationToken cancellationToken = default)
        {
            using var server = new RichEditDocumentServer();
            server.LoadDocument(certFileInfo.File);
            var text = new StringBuilder(server.Text).AppendLine();
            foreach (var cert in certFileInfo.Certs)
                text.AppendLine($"Подписано ({certFileInfo.AppName}): {cert.Fio}, {cert.Date}");
            server.LoadDocument(Encoding.UTF8.GetBytes(text.ToString()));
            var pdf = Path.ChangeExtension(certFileInfo.File, ".cert.pdf");
            await using (var stream = File.Create(pdf))
                await server.ExportToPdfAsync(stream, new PdfExportOptions()).ConfigureAwait(false);
            return new FileTransfer(pdf);
        }
    }
}
