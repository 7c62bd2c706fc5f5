/*
 * Holds a CFF INDEX as a count, a one-based offset array and one flat data buffer, built either
 * from a list of byte arrays or by reading from a CffSectionReader. Write emits the count, then an
 * offset width chosen from the data length, the offsets and the data, and ComputeSize predicts
 * that length without writing. GetItem copies one item out using two neighbouring offsets.
 */
using System;
using System.Collections;
using System.IO;

/// <summary>
/// A CFF INDEX structure: a count, an offset array and the data of all items.
/// </summary>
internal sealed class CffIndex2
{
	private int[] offsets;
	private byte[] data;
	private int count;

	private CffIndex2()
	{
	}

	public CffIndex2(ArrayList items)
	{
		if (items.Count == 0)
		{
			data = new byte[0];
			offsets = new int[0];
			count = 0;
			return;
		}
		using (MemoryStream stream = new MemoryStream())
		{
			count = items.Count;
			offsets = new int[count + 1];
			// Offsets are one-based, so each is the end position plus one; items of 3 and 2 bytes
			// give offsets 1, 4 and 6.
			offsets[0] = 1;
			for (int i = 0; i < count; i++)
			{
				byte[] item = (byte[])items[i];
				stream.Write(item, 0, item.Length);
				offsets[i + 1] = (int)stream.Position + 1;
			}
			data = stream.ToArray();
		}
	}

	public static CffIndex2 Read(CffSectionReader reader)
	{
		CffIndex2 index = new CffIndex2();
		index.count = reader.ReadCount();
		if (index.count == 0)
		{
			index.data = new byte[0];
			index.offsets = new int[0];
			return index;
		}
		short offSize = reader.ReadOffSize();
		index.offsets = reader.ReadOffsets(offSize, index.count + 1);
		// Offsets below 1 or decreasing are rejected so every item length in GetItem is
		// non-negative.
		if (index.offsets[0] < 1)
		{
			throw new InvalidOperationException("Invalid CFF data.");
		}
		for (int i = 0; i < index.count; i++)
		{
			if (index.offsets[i + 1] < index.offsets[i])
			{
				throw new InvalidOperationException("Invalid CFF data.");
			}
		}
		// The last offset minus one is the data length, which is checked against the bytes left in
		// the stream before reading.
		int dataLength = index.offsets[index.count] - 1;
		Stream stream = reader.GetStream();
		if (dataLength > stream.Length - stream.Position)
		{
			throw new InvalidOperationException("Invalid CFF data.");
		}
		index.data = reader.ReadBytes(dataLength);
		return index;
	}

	public void Write(CffDataWriter writer)
	{
		writer.WriteUInt16((ushort)count);
		if (count == 0)
		{
			// An empty index is just its two count bytes, matching ComputeSize.
			return;
		}
		short offSize = GetOffSize(data.Length);
		writer.WriteOffsetSize(offSize);
		writer.WriteOffsets(offsets, offSize);
		writer.WriteBytes(data);
	}

	public static int ComputeSize(int itemCount, int dataLength)
	{
		if (itemCount == 0)
		{
			return 2;
		}
		int offSize = GetOffSize(dataLength);
		// Two count bytes, one offset-size byte, count + 1 offsets and the data; 2 items with 10
		// data bytes give 3 + 1 * 3 + 10 = 16.
		return 3 + offSize * (itemCount + 1) + dataLength;
	}

	private static short GetOffSize(int dataLength)
	{
		// The largest offset is dataLength + 1, which picks the narrowest width; 255 data bytes
		// need offset 256 and so 2 bytes.
		int maxOffset = dataLength + 1;
		if (maxOffset < 256)
		{
			return 1;
		}
		if (maxOffset < 65536)
		{
			return 2;
		}
		if (maxOffset < 16777216)
		{
			return 3;
		}
		return 4;
	}

	public int GetSize()
	{
		return ComputeSize(count, data.Length);
	}

	public int GetDataLength()
	{
		return data.Length;
	}

	public int GetCount()
	{
		return count;
	}

	internal int[] GetOffsets()
	{
		return offsets;
	}

	public byte[] GetItem(int index)
	{
		int start, length;
		byte[] item;
		if (index >= 0 && index < count)
		{
			// Subtracting 1 turns the one-based offset into a position in data.
			start = offsets[index] - 1;
			length = offsets[index + 1] - offsets[index];
			item = new byte[length];
			for (int i = 0; i < length; i++)
			{
				item[i] = data[start + i];
			}
		}
		else
		{
			throw new ArgumentOutOfRangeException("index");
		}
		return item;
	}
}
