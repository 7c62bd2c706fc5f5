/// <summary>
/// The CFF font header.
/// </summary>
internal sealed class CffHeader
{
	private byte[] bytes;

	private CffHeader()
	{
	}

	public static CffHeader Read(CffSectionReader reader)
	{
		CffHeader header = new CffHeader();
		// Two single-byte fields are skipped; the third byte is the full header length and the
		// fourth the offset size.
		reader.ReadShort();
		reader.ReadShort();
		int headerSize = reader.ReadShort();
		reader.ReadOffSize();
		// Steps back over the four bytes just read so the copied header begins at its first byte.
		reader.GetStream().Position -= 4L;
		header.bytes = reader.ReadBytes(headerSize);
		return header;
	}

	public void Write(CffDataWriter writer)
	{
		writer.WriteBytes(bytes);
	}

	public int GetSize()
	{
		return bytes.Length;
	}
}
