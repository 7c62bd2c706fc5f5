namespace Allabex.Core.WebNext.Models;

/// <summary>
/// Settings of file uploads the web client gets: largest size, allowed extensions, signing on upload,
/// the conversion dialog and the preview of primary images.
/// </summary>
public class ImagesUploadSettingsDto
{
    public int FileMaxSize;
    public string FileExtensions;
    public bool SignOnUpload;
    public bool ShowAutoConversionDialog;
    public PreviewPrimaryImage PreviewPrimaryImage;
}
