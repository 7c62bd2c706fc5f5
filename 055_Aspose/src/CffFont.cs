using System;
using System.Collections;
using System.IO;

/// <summary>
/// A parsed CFF font program that can be subset and written back.
/// Only CFF data containing a single font is supported.
/// </summary>
internal abstract class CffFont
{
	private static readonly byte[] EndCharString = new byte[] { 14 };

	protected readonly CffHeader header;
	protected CffIndex2 nameIndex;
	protected readonly TopDict topDict;
	protected readonly CffIndex2 stringIndex;
	protected readonly CffIndex2 globalSubrIndex;
	protected CffIndex2 charStringsIndex;
	private readonly CffCharset charset;

	[AbstractMarker(true)]
	public abstract void WriteFont(ByteWriter writer);

	public abstract bool IsCidFont();

	protected CffFont(CffHeader header, CffIndex2 nameIndex, TopDict topDict, CffIndex2 stringIndex, CffIndex2 globalSubrIndex, CffIndex2 charStringsIndex, CffCharset charset)
	{
		this.header = header;
		this.nameIndex = nameIndex;
		this.topDict = topDict;
		this.stringIndex = stringIndex;
		this.globalSubrIndex = globalSubrIndex;
		this.charStringsIndex = charStringsIndex;
		this.charset = charset;
	}

	/// <summary>
	/// Reads a CFF font from the given source.
	/// </summary>
	/// <param name="source">the source of the data</param>
	/// <returns>a CID-keyed or a simple font</returns>
	public static CffFont Parse(CffStreamReader source)
	{
		CffSectionReader reader = new CffSectionReader(source);
		TopDict parsedTopDict;
		CffIndex2 names, charStrings;
		CffCharset parsedCharset;
		CffHeader parsedHeader = CffHeader.Read(reader);
		names = reader.ReadIndex();
		if (names.GetCount() != 1)
		{
			throw new InvalidOperationException("CFF data with multiple fonts is not supported.");
		}
		CffIndex2 topDictIndex = reader.ReadIndex();
		if (topDictIndex.GetCount() != 1)
		{
			throw new InvalidOperationException("CFF data with multiple fonts is not supported.");
		}
		parsedTopDict = TopDictParser.ParseTopDict(topDictIndex.GetItem(0));
		CffIndex2 strings = reader.ReadIndex();
		CffIndex2 globalSubrs = reader.ReadIndex();
		if (parsedTopDict.GetCharStringsOffset() == 0)
		{
			throw new InvalidOperationException("Invalid CFF data.");
		}
		reader.SeekTo(parsedTopDict.GetCharStringsOffset());
		charStrings = reader.ReadIndex();
		CffOperandTable encoding = CffOperandTable.Create(reader, parsedTopDict.GetEncodingOffset());
		parsedCharset = null;
		if (parsedTopDict.GetCharsetOffset() != 0)
		{
			reader.SeekTo(parsedTopDict.GetCharsetOffset());
			parsedCharset = CffCharset.Read(reader, charStrings.GetCount());
		}
		if (parsedTopDict.IsCidFont())
		{
			return new CffCidSection(reader, parsedHeader, names, parsedTopDict, strings, globalSubrs, charStrings, parsedCharset);
		}
		return new CffSimpleSection(reader, parsedHeader, names, parsedTopDict, strings, globalSubrs, charStrings, parsedCharset, encoding);
	}

	/// <summary>
	/// Replaces the font name by the given one.
	/// </summary>
	public void SetName(string name)
	{
		byte[] encodedName = EncodeName(name);
		ArrayList names = new ArrayList();
		names.Add(encodedName);
		nameIndex = new CffIndex2(names);
	}

	/// <summary>
	/// Encodes a name with at most 128 characters; characters that are not
	/// allowed in a font name are replaced by an underscore.
	/// </summary>
	private static byte[] EncodeName(string name)
	{
		ByteSource bytes = ByteSource.Create();
		int count = 0;
		foreach (int codePoint in new CodePointEnumerator(name))
		{
			if (IsValidNameChar(codePoint))
			{
				bytes.WriteByte((byte)codePoint);
			}
			else
			{
				bytes.WriteByte(95);
			}
			if (count++ >= 127)
			{
				break;
			}
		}
		return bytes.ToArray();
	}

	private static bool IsValidNameChar(int codePoint)
	{
		if (codePoint < 33 || codePoint > 126)
		{
			return false;
		}
		switch (codePoint)
		{
			case '[':
			case ']':
			case '(':
			case ')':
			case '{':
			case '}':
			case '<':
			case '>':
			case '/':
			case '%':
				return false;
			default:
				return true;
		}
	}

	/// <summary>
	/// Replaces the char strings of all glyphs that are not used by an empty one.
	/// </summary>
	/// <param name="usedGlyphs">the glyph indexes to keep</param>
	public virtual void SubsetCharStrings(IntObjectMap usedGlyphs)
	{
		ArrayList charStrings = new ArrayList();
		for (int i = 0; i < charStringsIndex.GetCount(); i++)
		{
			charStrings.Add(usedGlyphs.ContainsKey(i) ? charStringsIndex.GetItem(i) : EndCharString);
		}
		charStringsIndex = new CffIndex2(charStrings);
	}

	public byte[] ToBytes()
	{
		using (MemoryStream stream = new MemoryStream())
		{
			WriteToStream(stream);
			return stream.ToArray();
		}
	}

	public void WriteToStream(Stream stream)
	{
		ByteWriter writer = new ByteWriter(stream);
		WriteFont(writer);
	}

	protected void WriteTopDictIndex(CffDataWriter writer)
	{
		ArrayList items = new ArrayList();
		items.Add(topDict.GetBytes());
		CffIndex2 topDictIndex = new CffIndex2(items);
		topDictIndex.Write(writer);
	}

	public CffCharset GetCharset()
	{
		return charset;
	}
}
