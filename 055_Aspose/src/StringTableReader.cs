/*
 * Collects strings from a record stream by running the base reader's Read loop and handling each
 * record in ProcessRecord, which adds to a collection created fresh for each ReadStrings call.
 * Plain string entries are kept only when their kind is 15, and their last character is dropped.
 * Extended entries skip the reserved data, and also the optional data when their flags are set; an
 * extended entry of length 0 adds nothing.
 */
using System.Collections.Specialized;
using System.Text;

/// <summary>
/// Reads the strings stored in a record stream.
/// </summary>
internal sealed class StringTableReader : RecordReaderBase
{
	private StringCollection strings;

	private StringTableReader(byte[] data)
		: base(new ReaderContext(data), new FontSourceAdapter((IFontSource)null))
	{
	}

	internal static StringCollection ReadStrings(byte[] data)
	{
		StringTableReader reader = new StringTableReader(data);
		return reader.CollectStrings();
	}

	private StringCollection CollectStrings()
	{
		strings = new StringCollection();
		Read(false);
		return strings;
	}

	protected override bool ProcessRecord()
	{
		if (GetHeader().GetRecordType() == RecordType2.StringEntry)
		{
			int kind = GetReader().ReadInt16();
			int length = GetReader().ReadUInt16();
			if (kind == 15)
			{
				// The stored text ends with a terminating character.
				string text = Encoding.ASCII.GetString(GetReader().ReadBytes(length));
				strings.Add(text.Substring(0, text.Length - 1));
			}
		}
		else if (GetHeader().GetRecordType() == RecordType2.ExtendedStringEntry)
		{
			GetReader().SkipReserved();
			int length = GetReader().ReadUInt16();
			int flags = GetReader().ReadInt16();
			if (flags != 0)
				GetReader().SkipOptionalData();

			if (length != 0)
				strings.Add(Encoding.ASCII.GetString(GetReader().ReadBytes(length)));
		}

		return true;
	}
}
