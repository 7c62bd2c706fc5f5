using Allabex.Core.WebNext.Models;

namespace Allabex.Core.WebNext.Dto.Request;

/// <summary>
/// A file of the attachment storage the web client asks for: its row link and path, the image, and
/// whether a preview is wanted (forced) or the download is forced.
/// </summary>
public class ImageListModelRequestDto
{
    public string link { get; set; }
    public string path { get; set; }
    public string image_id { get; set; }
    public bool preview { get; set; }
    public bool previewForce { get; set; }
    public bool force { get; set; }
    /// <summary>
    /// How the file is previewed; null when the client does not say (the server's setting decides).
    /// </summary>
    public PreviewPrimaryImage? previewPrimaryImage { get; set; }
}
