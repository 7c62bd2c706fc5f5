/// <summary>
/// Replays records into a page host: BeginRead creates the PageHost and an EmfRecordPlayer fed by
/// its method_9 output, ReadRecord handles each record, BuildResult takes the resulting shape
/// group, and EndRead disposes both. Non-comment records are played only while
/// pageHost.method_6().method_0() is true.
/// </summary>
internal sealed class FrameProcessor : RecordSectionReader
{
    private PageHost pageHost;
    private EmfRecordPlayer player;
    public FrameProcessor(ReaderContext context, FontSourceAdapter adapter) : base(context, adapter)
    {
    }
    protected override void BeginRead()
    {
        this.pageHost = new PageHost(base.method_5(), base.method_4());
        this.player = new EmfRecordPlayer(base.method_5(), this.pageHost.method_9(), base.method_6(), base.method_3(), base.method_4().GetContext());
    }
    protected override ChartShapeGroup BuildResult()
    {
        return this.pageHost.method_7().method_13().method_8();
    }
    protected override void EndRead()
    {
        this.pageHost.Dispose();
        this.pageHost = null;
        this.player.Dispose();
        this.player = null;
    }
    protected override void ReadRecord()
    {
        RecordType recordType = this.Records.method_2();
        if (recordType == RecordType.GdiComment)
        {
            // A GdiComment first flushes the player's accumulated state into the group when that
            // check holds, and only then calls method_1, so records played before the comment are
            // handed over before it is applied.
            if (this.pageHost.method_6().method_0())
            {
                this.FlushFrame();
            }
            this.pageHost.method_6().method_1(base.method_2(), base.method_3());
            return;
        }
        if (this.pageHost.method_6().method_0())
        {
            this.player.PlayRecord(this.Records.method_2());
            FontSourceAdapter adapter = base.method_4();
            // The OR keeps the flag set once any played record was unsupported; nothing here
            // clears it.
            adapter.SetEnabled(adapter.GetEnabled() | this.player.HasUnsupportedRecords());
        }
    }
    private void FlushFrame()
    {
        this.pageHost.method_7().method_13().method_7(this.player.GetRenderState());
        this.player.Finish();
    }
}
