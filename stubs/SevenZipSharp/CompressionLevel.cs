// Stands in for SevenZipSharp's CompressionLevel.
namespace SevenZip
{
    public enum CompressionLevel
    {
        None,
        Fast,
        Low,
        Normal,
        High,
        Ultra
    }
}
