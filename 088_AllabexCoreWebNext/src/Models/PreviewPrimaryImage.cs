namespace Allabex.Core.WebNext.Models;

/// <summary>
/// Whether the primary image of a file is shown as a preview: no, yes, or as a PDF.
/// </summary>
public enum PreviewPrimaryImage
{
    False = 0,
    True = 1,
    Pdf = 2
}
