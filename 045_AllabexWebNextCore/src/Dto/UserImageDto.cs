namespace Allabex.WebNext.Core.Dto;

/// <summary>
/// The picture of a user as the page sends and gets it: the file's content (base64), name and
/// type (its extension).
/// </summary>
public class UserImageDto
{
    public string Data { get; set; }

    public string FileName { get; set; }

    public string FileType { get; set; }
}
