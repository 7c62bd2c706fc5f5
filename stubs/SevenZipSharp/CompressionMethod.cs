// Stands in for SevenZipSharp's CompressionMethod (the codec); the stand-in always deflates.
namespace SevenZip
{
    public enum CompressionMethod
    {
        Copy,
        Deflate,
        Lzma
    }
}
