namespace Allabex.ImageDrawing.Abstract
{
    /// <summary>
    /// The processor of scanned images a host may give the images list (reads, checks and shrinks scans);
    /// no part has one, and the images list calls none of its members.
    /// </summary>
    public interface IImageScanProcessor
    {
    }
}
