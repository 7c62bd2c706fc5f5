/*
 * Wraps the parsed operator-to-operand map of a CFF top dict, with getters and setters for its
 * offset entries, and serialises it through TopDictParser.WriteTopDict. Escaped operators are
 * keyed as 1200 plus their second byte, as TopDictParser.ReadOperator stores them. GetSize and
 * GetBytes re-encode the whole dict on every call.
 */
using System.IO;

/// <summary>
/// The top level dictionary of a CFF font.
/// </summary>
internal sealed partial class TopDict
{
	private readonly ShapeCollectionIndex dict;

	public TopDict(ShapeCollectionIndex dict)
	{
		this.dict = dict;
	}

	public int GetSize()
	{
		// TopDictParser writes every operand of these offset operators in the fixed five-byte
		// form, so changing an offset value does not change this size.
		return GetBytes().Length;
	}

	public byte[] GetBytes()
	{
		using (MemoryStream stream = new MemoryStream())
		{
			ByteWriter writer = new ByteWriter(stream);
			WriteTo(writer);
			return stream.ToArray();
		}
	}

	public void WriteTo(ByteWriter writer)
	{
		TopDictParser.WriteTopDict(writer, this);
	}

	public ShapeCollectionIndex GetDict()
	{
		return dict;
	}

	public int GetEncodingOffset()
	{
		return GetOperandInt(16, 0, 0);
	}

	public void SetEncodingOffset(int offset)
	{
		SetOffset(16, offset);
	}

	public void RemoveEncoding()
	{
		RemoveOperator(16);
	}

	public int GetCharsetOffset()
	{
		return GetOperandInt(15, 0, 0);
	}

	public void SetCharsetOffset(int offset)
	{
		SetOffset(15, offset);
	}

	public void RemoveCharset()
	{
		RemoveOperator(15);
	}

	public int GetCharStringsOffset()
	{
		return GetOperandInt(17, 0, 0);
	}

	public void SetCharStringsOffset(int offset)
	{
		SetOffset(17, offset);
	}

	public int GetPrivateSize()
	{
		// Private size and private offset share operator 18 and differ only in the second
		// argument, 1 for size and 0 for offset.
		return GetOperandInt(18, 1, 0);
	}

	public void SetPrivateSize(int size)
	{
		SetOperandInt(18, size, 1, 2);
	}

	public int GetPrivateOffset()
	{
		return GetOperandInt(18, 0, 0);
	}

	public void SetPrivateOffset(int offset)
	{
		SetOperandInt(18, offset, 0, 2);
	}

	public void RemovePrivate()
	{
		RemoveOperator(18);
	}

	/// <summary>
	/// A font is CID-keyed if its top dict contains the ROS operator.
	/// </summary>
	public bool IsCidFont()
	{
		// 1230 is escape byte 12 followed by 30 under the 1200-plus keying used by
		// TopDictParser.ReadOperator.
		return dict.ContainsKey(1230);
	}

	public int GetSubrsOffset()
	{
		return GetOperandInt(19, 0, 0);
	}

	public void SetSubrsOffset(int offset)
	{
		SetOffset(19, offset);
	}

	public void RemoveSubrs()
	{
		RemoveOperator(19);
	}

	public int GetFdArrayOffset()
	{
		return GetOperandInt(1236, 0, 0);
	}

	public void SetFdArrayOffset(int offset)
	{
		SetOffset(1236, offset);
	}

	public int GetFdSelectOffset()
	{
		return GetOperandInt(1237, 0, 0);
	}

	public void SetFdSelectOffset(int offset)
	{
		SetOffset(1237, offset);
	}

	private void RemoveOperator(int op)
	{
		dict.Remove(op);
	}

	private void SetOffset(int op, int offset)
	{
		SetOperandInt(op, offset, 0, 1);
	}
}
