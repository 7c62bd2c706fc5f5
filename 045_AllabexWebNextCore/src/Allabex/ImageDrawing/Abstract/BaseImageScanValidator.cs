namespace Allabex.ImageDrawing.Abstract
{
    /// <summary>
    /// Base of the validators of scanned images a host's factory makes for the images list; the images
    /// list calls none of its members.
    /// </summary>
    public abstract class BaseImageScanValidator
    {
    }
}
