/*
 * Result codes for opening a file: success, a general error, or a specific failure.
 */
namespace Allabex.WebNext.Reports.Dto.PrintWorker
{
    public enum OpenFileStatus
    {
        Success,
        Error,
        UnsupportedLink,
        UnableCreateTempDirectory,
        UnableRetreiveFromService,
    }
}
