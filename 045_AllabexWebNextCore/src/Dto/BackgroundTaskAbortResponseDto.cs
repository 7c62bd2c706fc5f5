namespace Allabex.WebNext.Core.Dto
{
    /// <summary>
    /// Answer to a request to abort a background task.
    /// </summary>
    public class BackgroundTaskAbortResponseDto : CommonResponseDto
    {
    }
}
