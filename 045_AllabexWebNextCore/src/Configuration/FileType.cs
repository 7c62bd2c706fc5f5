/*
 * Tells an image file from a favicon file; Image is the zero default.
 */
namespace Allabex.WebNext.Core.Configuration;
public enum FileType
{
    Image = 0,
    Favicon = 1
}
