/*
 * Wraps a CffStreamReader to read CFF primitives, recording the stream position at construction so
 * that SeekTo treats offsets as relative to that point. ReadShort and ReadOffSize return one
 * unsigned byte, and ReadCount and ReadSid return two bytes.
 */
using System;
using System.IO;

/// <summary>
/// Reads CFF structures; offsets are relative to the start of the CFF data.
/// </summary>
internal sealed class CffSectionReader
{
	private readonly CffStreamReader source;
	private readonly long startPosition;

	public CffSectionReader(CffStreamReader source)
	{
		this.source = source;
		// The reader must be created while the stream sits at the first byte of the CFF data, or
		// every SeekTo lands off by the difference.
		startPosition = source.GetStream().Position;
	}

	public byte[] ReadBytes(int count)
	{
		return source.ReadBytes(count);
	}

	public short ReadShort()
	{
		return source.ReadUInt8();
	}

	public ushort ReadCount()
	{
		return source.ReadUInt16();
	}

	public ushort ReadSid()
	{
		return source.ReadUInt16();
	}

	public short ReadOffSize()
	{
		short offSize = source.ReadUInt8();
		return offSize;
	}

	public int[] ReadOffsets(short offSize, int count)
	{
		int[] offsets = new int[count];
		for (int i = 0; i < count; i++)
		{
			// An offset size of 1 to 4 sets the width of each offset and any other value throws;
			// four-byte values are cast to int.
			switch (offSize)
			{
				case 1:
					offsets[i] = source.ReadUInt8();
					break;
				case 2:
					offsets[i] = source.ReadUInt16();
					break;
				case 3:
					offsets[i] = source.ReadUInt24();
					break;
				case 4:
					offsets[i] = (int)source.ReadUInt32();
					break;
				default:
					throw new InvalidOperationException("Unexpected offset size.");
			}
		}
		return offsets;
	}

	public CffIndex2 ReadIndex()
	{
		return CffIndex2.Read(this);
	}

	public void SeekTo(int offset)
	{
		source.GetStream().Position = startPosition + offset;
	}

	public Stream GetStream()
	{
		return source.GetStream();
	}
}
