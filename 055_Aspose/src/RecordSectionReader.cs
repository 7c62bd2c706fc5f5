/// <summary>
/// Reads records from a stream into a ChartShapeGroup. ReadBlock positions the stream and builds
/// the readers, calls BeginRead, passes each record to ReadRecord, and returns BuildResult. EndRead
/// always follows, even on an exception. Reading stops at the end of the stream, when method_2
/// holds while method_4 is enabled, or when a record fails the checks.
/// </summary>
internal abstract class RecordSectionReader : PlayerBase
{
	protected RecordReader2 Records;

	protected LegacyRecordReader StreamReader;

	[AbstractMarker(true)]
	protected abstract void BeginRead();

	[AbstractMarker(true)]
	protected abstract void ReadRecord();

	[AbstractMarker(true)]
	protected abstract ChartShapeGroup BuildResult();

	protected RecordSectionReader(ReaderContext context, FontSourceAdapter fontSource)
		: base(context, fontSource)
	{
	}

	protected override ChartShapeGroup ReadBlock()
	{
		System.IO.Stream stream = method_5().method_3();
		stream.Position = method_5().method_4();
		StreamReader = new LegacyRecordReader(stream);
		Records = new RecordReader2(StreamReader);
		BeginRead();
		try
		{
			while (stream.Position < stream.Length)
			{
				if (method_4().GetEnabled() && method_2())
				{
					break;
				}
				// A tail of fewer than eight bytes ends the loop before Records.method_0 reads it.
				if (stream.Position + 8 > stream.Length)
				{
					break;
				}
				Records.method_0();
				// A record of type End or type zero ends the loop before ReadRecord sees it.
				if (Records.method_3() < 8 || (int)Records.method_2() == 0 || Records.method_2() == RecordType.End)
				{
					break;
				}
				ReadRecord();
				Records.method_1();
			}
			return BuildResult();
		}
		finally
		{
			EndRead();
		}
	}

	protected virtual void EndRead()
	{
	}
}
