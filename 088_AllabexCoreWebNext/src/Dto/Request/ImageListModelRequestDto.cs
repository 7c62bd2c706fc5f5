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
    public PreviewPrimaryImage previewPrimaryImage { get; set; }
}
