using Allabex.Core.Data;
using Allabex.Core.DomainObjects;
using Allabex.Core.DomainObjects.Report;

namespace Allabex.Reports.DomainModels
{
    /// <summary>
    /// The signatures of printed documents: the certificates of the documents' signatures, and a file
    /// with their information added.
    /// </summary>
    public interface IReportHelpModel
    {
        Task<List<CertInfo>> GetCertAsync(ResportSignParam param, DataSource dataSource, CancellationToken cancellationToken = default);

        Task<FileTransfer> AddCertInfoAsync(CertFileInfo certFileInfo, CancellationToken cancellationToken = default);
    }
}
