namespace Allabex.Core.Chips.Archivers
{
    /// <summary>
    /// The 7-Zip archiver of the framework. Its static setup (run once, before the first
    /// SevenZipSharp compressor or extractor, see SevenZipLib) points SevenZipSharp at the native
    /// 7-Zip library; SevenZipSharp here is a managed stand-in (stubs/SevenZipSharp) with no native
    /// library, so the setup has nothing to set.
    /// </summary>
    public static class SevenZipArchiver
    {
    }
}
