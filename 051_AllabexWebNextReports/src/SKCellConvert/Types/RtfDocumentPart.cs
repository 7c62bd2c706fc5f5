namespace Allabex.SKCellConvert.Types
{
    /// <summary>
    /// One document of a split RTF text: the file name its tag gave and its RTF.
    /// </summary>
    public class RtfDocumentPart
    {
        public string DocumentFileName { get; set; }

        public string DocumentRtfPart { get; set; }
    }
}
