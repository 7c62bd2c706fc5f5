/*
 * Outcome of a report upload, created by Ok with a path or by Error with a message. Success
 * requires a non-empty Path and an empty ErrorMessage.
 */
namespace Allabex.WebNext.Reports.Dto.Save;

public class UploadReportResultDto
{
    public string Path { get; private init; } = "";
    public string ErrorMessage { get; private init; } = "";
    public bool Success => !string.IsNullOrEmpty(Path) && string.IsNullOrEmpty(ErrorMessage);

    public static UploadReportResultDto Ok(string path)
    {
        // Calling Ok with null or an empty string gives a result whose Success is false.
        return new UploadReportResultDto { Path = path };
    }
    public static UploadReportResultDto Error(string errorMessage)
    {
        return new UploadReportResultDto { ErrorMessage = errorMessage };
    }
}
