namespace Allabex.Core.WebNext.Models;

/// <summary>
/// A file the client's uploader put in the common uploads folder: its folder id (Uuid), name, number,
/// status and size.
/// </summary>
public class QqFileDto
{
    public string Uuid { get; set; }
    public string Name { get; set; }
    public int Id { get; set; }
    public string Status { get; set; }
    public int Size { get; set; }
}
