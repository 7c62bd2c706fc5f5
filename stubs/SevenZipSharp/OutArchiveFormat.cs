// Stands in for SevenZipSharp's OutArchiveFormat (the archive formats the 7-Zip library writes).
namespace SevenZip
{
    public enum OutArchiveFormat
    {
        SevenZip,
        Zip
    }
}
