/*
 * Starts long-running print tasks and lists print templates.
 */
using System.Threading.Tasks;
using Allabex.Core.WebNext.Services.Long;
using Allabex.Reports.Core.BackgroundTasks;
using Allabex.Reports.DomainObjects;

namespace Allabex.WebNext.Reports.Providers
{
    public interface IPrintProvider
    {
        /// <summary>
        /// Returns a LongTaskInfo for a print run under the given title; polling defaults to false.
        /// </summary>
        Task<LongTaskInfo> LongPrint(PrintServiceParam printServiceParam,
            string title,
            bool polling = false,
            CancellationToken cancellationToken = default);

        /// <summary>
        /// Lists the print templates the request asks for.
        /// </summary>
        Task<PrintTemplatesDto> GetPrintTemplatesAsync(GetPrintTemplatesRequest request, CancellationToken cancellationToken = default);
    }
}
