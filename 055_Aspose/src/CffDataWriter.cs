/*
 * Writes CFF primitive values (single bytes, 16-bit values, offset-size bytes and offset arrays)
 * by passing them to a shared ByteWriter. WriteOffsets writes every offset using the same width,
 * chosen by offsetSize.
 */
using Aspose.Words;
using Aspose.Words.Drawing;
using System;
using System.Runtime.CompilerServices;

internal sealed class CffDataWriter
{
  private readonly ByteWriter byteWriter;

  public CffDataWriter(ByteWriter byteWriter) => this.byteWriter = byteWriter;

  public void WriteBytes(byte[] bytes) => this.byteWriter.method_9(bytes);

  public void WriteByte(short value) => this.byteWriter.method_7((byte) value);

  public void WriteUInt16(ushort value) => this.byteWriter.method_4(value);

  public void WriteOffsetSize(short offsetSize)
  {
    // Only 0 through 4 pass this check, and the value is stored as a single byte.
    if (offsetSize < 0 || offsetSize > 4)
      throw new InvalidOperationException("Invalid offset.");
    this.byteWriter.method_7((byte) offsetSize);
  }

  public void WriteOffsets(int[] offsets, short offsetSize)
  {
    foreach (int offset in offsets)
    {
      switch (offsetSize)
      {
        case 1:
          // Width 1 casts to byte, so only the low 8 bits of the offset are written.
          this.byteWriter.method_7((byte) offset);
          continue;
        case 2:
          this.byteWriter.method_4(offset);
          continue;
        case 3:
          this.byteWriter.method_5(offset);
          continue;
        case 4:
          this.byteWriter.method_2((uint) offset);
          continue;
        default:
          // Any width other than 1 to 4, including 0, fails here on the first offset. An empty
          // array writes nothing and never reaches this check.
          throw new InvalidOperationException("Unexpected offset size.");
      }
    }
  }
}
