/*
 * Reads a CFF charset table, building a map from glyph index to SID and working out how many bytes
 * the table occupies, then rewinds and copies those bytes so Write can emit the table unchanged.
 * Read dispatches on the one-byte format to a format 0 reader or a shared range reader, and each
 * returns the table's byte length. Glyph 0 is mapped to SID 0 up front because both readers start
 * at glyph 1.
 */
using System;

/// <summary>
/// The charset of a CFF font, mapping glyph indexes to string ids.
/// </summary>
internal sealed class CffCharset
{
	private IntObjectMap sidMap;
	private byte[] bytes;

	private CffCharset()
	{
	}

	public static CffCharset Read(CffSectionReader reader, int glyphCount)
	{
		CffCharset charset = new CffCharset();
		charset.sidMap = new IntObjectMap(glyphCount);
		charset.sidMap.Add(0, 0);
		// The start position is kept so that, after parsing has moved the stream, it can be
		// rewound and exactly the parsed table captured as raw bytes.
		long start = reader.GetStream().Position;
		int size = ReadFormat(reader, glyphCount, charset);
		reader.GetStream().Position = start;
		charset.bytes = reader.ReadBytes(size);
		return charset;
	}

	private static int ReadFormat(CffSectionReader reader, int glyphCount, CffCharset charset)
	{
		short format = reader.ReadShort();
		int size;
		switch (format)
		{
			default:
				throw new InvalidOperationException("Unknown CFF charset format.");
			case 0:
				size = ReadFormat0(reader, glyphCount, charset);
				break;
			case 1:
				size = ReadRangeFormat(reader, glyphCount, true, charset);
				break;
			case 2:
				size = ReadRangeFormat(reader, glyphCount, false, charset);
				break;
		}
		return size;
	}

	private static int ReadFormat0(CffSectionReader reader, int glyphCount, CffCharset charset)
	{
		for (int gid = 1; gid < glyphCount; gid++)
		{
			charset.GetSidMap().Add(gid, reader.ReadSid());
		}
		// One format byte plus one two-byte SID per glyph after glyph 0; for example, 5 glyphs
		// give 1 + 2 * 4 = 9 bytes.
		return 1 + 2 * (glyphCount - 1);
	}

	/// <summary>
	/// Reads the ranges of format 1 (one byte counts) or format 2 (two byte counts).
	/// </summary>
	private static int ReadRangeFormat(CffSectionReader reader, int glyphCount, bool byteCounts, CffCharset charset)
	{
		int i;
		int size = 1;
		int gid = 1;
		while (gid < glyphCount)
		{
			int firstSid = reader.ReadSid();
			int leftCount;
			// Format 1 passes true and reads a one-byte count through ReadShort; format 2 passes
			// false and reads a two-byte count through ReadCount.
			if (!byteCounts)
			{
				leftCount = reader.ReadCount();
			}
			else
			{
				leftCount = reader.ReadShort();
			}
			// A range covers leftCount + 1 glyphs with consecutive SIDs; firstSid 100 with
			// leftCount 2 maps the next three gids to 100, 101 and 102.
			for (i = 0; i <= leftCount; i++)
			{
				charset.sidMap.Add(gid++, firstSid + i);
			}
			// Each range record is a two-byte SID plus one or two count bytes, added to the
			// initial format byte.
			size += 2 + (byteCounts ? 1 : 2);
		}
		return size;
	}

	public void Write(CffDataWriter writer)
	{
		// Only the captured bytes are written, so edits to the SID map do not reach the output.
		writer.WriteBytes(bytes);
	}

	public int GetSize()
	{
		return bytes.Length;
	}

	public IntObjectMap GetSidMap()
	{
		return sidMap;
	}
}
