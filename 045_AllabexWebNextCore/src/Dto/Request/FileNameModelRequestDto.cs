namespace Allabex.WebNext.Core.Dto.Request
{
    /// <summary>
    /// Request that names a file of the user's uploads folder.
    /// </summary>
    public class FileNameModelRequestDto
    {
        public string fileName { get; set; }
    }
}
