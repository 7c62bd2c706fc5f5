/*
 * Result of an open-file request built through two factories: Success wraps the print data in a
 * PrintResultDto with Success status, and Error carries only a status, defaulting to Error, and
 * leaves PrintResult null.
 */
using Allabex.Reports.DomainObjects.ReportManager;

namespace Allabex.WebNext.Reports.Dto.PrintWorker
{
    public class OpenFileResult
    {
        public OpenFileStatus Status { get; set; } = OpenFileStatus.Success;

        public PrintResultDto PrintResult { get; set; }

        public static OpenFileResult Success(PrintResultData printResultData)
        {
            return new OpenFileResult
            {
                Status = OpenFileStatus.Success,
                PrintResult = new PrintResultDto(printResultData),
            };
        }

        public static OpenFileResult Error(OpenFileStatus status = OpenFileStatus.Error)
        {
            return new OpenFileResult
            {
                Status = status
            };
        }
    }
}
