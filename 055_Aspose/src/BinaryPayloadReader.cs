/// <summary>
/// Pulls the payload bytes out of image-data records and stops at end-of-block or end-of-substream
/// records. GetData runs method_0(false) and then returns the stored bytes.
/// </summary>
internal sealed class BinaryPayloadReader : RecordReaderBase
{
    /// <summary>
    /// Each ImageData record overwrites this, so the last one read wins; it stays null if none is
    /// seen.
    /// </summary>
    private byte[] data;
    public BinaryPayloadReader(ReaderContext context) : base(context, new FontSourceAdapter((IFontSource)null))
    {
    }

    protected override bool ReadRecord()
    {
        RecordType2 e = this.method_55().method_2();
        switch(e)
        {
        case RecordType2.ImageData:
            this.method_52().BaseStream.Position += 22L;
            // The length from method_4 includes the 22 skipped bytes, so a length of 100 leaves 78
            // bytes to read.
            int count = this.method_55().method_4() - 22;
            data = BitmapReader.smethod_44(method_52(), count);
            return false;
        case RecordType2.EndBlock:
        case RecordType2.EndSubstream:
            return true;
        }

        return false;
    }

    internal byte[] GetData()
    {
        method_0(false);
        return data;
    }
}
