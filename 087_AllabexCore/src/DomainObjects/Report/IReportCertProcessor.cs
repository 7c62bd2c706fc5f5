using System.Threading;
using System.Threading.Tasks;

namespace Allabex.Core.DomainObjects.Report
{
    /// <summary>
    /// Adds the signatures of a file to it (a signature stamp), giving the resulting file.
    /// </summary>
    public interface IReportCertProcessor
    {
        Task<ResultReportFormatDto> AddCertInfoAsync(CertFileInfo certFileInfo, CancellationToken cancellationToken = default);
    }
}
