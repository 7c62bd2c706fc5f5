/*
 * Rewrites a non-CID CFF font with a single private dict and optional local subroutines. The
 * constructor reads the private dict and subrs through the Top DICT's private entry. WriteFont
 * trims entries, recomputes offsets, and writes the sections in an order that matches those
 * offsets. Data from operandTable is written right after the global subrs, and its position feeds
 * the Top DICT's encoding value.
 */
using Aspose.Words;
using Aspose.Words.Drawing;
using System;
using System.Runtime.CompilerServices;

internal sealed class CffSimpleSection : CffFont
{
  private readonly TopDict privateDict;
  private readonly CffIndex2 localSubrIndex;
  private readonly CffOperandTable operandTable;

  public CffSimpleSection(CffSectionReader reader, CffHeader header, CffIndex2 nameIndex, TopDict topDict, CffIndex2 stringIndex, CffIndex2 globalSubrIndex, CffIndex2 charStringsIndex, CffCharset charset, CffOperandTable operandTable)
    : base(header, nameIndex, topDict, stringIndex, globalSubrIndex, charStringsIndex, charset)
  {
    this.operandTable = operandTable;
    // A zero private entry is treated as missing, and this format requires one, so construction
    // fails.
    if (topDict.GetPrivateSize() == 0)
      throw new InvalidOperationException("Invalid CFF data.");
    // As in the CID reader, the GetPrivateSize value is the seek position and GetPrivateOffset the
    // byte count; UpdateOffsets sets them with the same roles.
    reader.SeekTo(topDict.GetPrivateSize());
    byte[] privateData = reader.ReadBytes(topDict.GetPrivateOffset());
    this.privateDict = TopDictParser.ParseTopDict(privateData);
    if (this.privateDict.GetSubrsOffset() == 0)
      return;
    // The Subrs offset is relative to the private dict's start; when it is zero the constructor
    // returns early and localSubrIndex stays null.
    reader.SeekTo(topDict.GetPrivateSize() + this.privateDict.GetSubrsOffset());
    this.localSubrIndex = reader.ReadIndex();
  }

  public override void WriteFont(ByteWriter byteWriter)
  {
    this.RemoveUnusedEntries();
    this.UpdateOffsets();
    this.WriteSections(byteWriter);
  }

  [SpecialName]
  public override bool IsCidFont() => false;

  private void RemoveUnusedEntries()
  {
    this.topDict.SetEncodingOffset(0);
    if (this.GetCharset() == null)
      this.topDict.RemoveCharset();
    if (this.localSubrIndex != null)
      return;
    this.privateDict.RemovePrivate();
  }

  private void UpdateOffsets()
  {
    int topDictSize = this.topDict.GetSize();
    int topDictIndexSize = CffIndex2.ComputeSize(1, topDictSize);
    // Sums the sizes of the sections written before the operand table, in WriteSections order.
    int offset = this.header.GetSize() + this.nameIndex.GetSize() + topDictIndexSize + this.stringIndex.GetSize() + this.globalSubrIndex.GetSize();
    this.topDict.SetEncodingOffset(this.operandTable.GetOperand(offset));
    // The charset starts right after the operand table's data. CharStrings follow the charset, and
    // the private dict follows CharStrings.
    int charsetOffset = offset + this.operandTable.GetLength();
    int charsetSize = 0;
    if (this.GetCharset() != null)
    {
      this.topDict.SetCharsetOffset(charsetOffset);
      charsetSize = this.GetCharset().GetSize();
    }
    this.topDict.SetCharStringsOffset(charsetOffset + charsetSize);
    this.topDict.SetPrivateSize(this.topDict.GetCharStringsOffset() + this.charStringsIndex.GetSize());
    this.topDict.SetPrivateOffset(this.privateDict.GetSize());
    if (this.localSubrIndex == null)
      return;
    // The subrs are written right after the private dict, so their relative offset is the private
    // dict's size.
    this.privateDict.SetSubrsOffset(this.topDict.GetPrivateOffset());
  }

  private void WriteSections(ByteWriter byteWriter)
  {
    CffDataWriter writer = new CffDataWriter(byteWriter);
    this.header.Write(writer);
    this.nameIndex.Write(writer);
    this.WriteTopDictIndex(writer);
    this.stringIndex.Write(writer);
    this.globalSubrIndex.Write(writer);
    this.operandTable.WriteOperands(writer);
    if (this.GetCharset() != null)
      this.GetCharset().Write(writer);
    this.charStringsIndex.Write(writer);
    // The private dict goes directly to byteWriter, and the subrs after it go through writer into
    // the same stream.
    this.privateDict.WriteTo(byteWriter);
    if (this.localSubrIndex == null)
      return;
    this.localSubrIndex.Write(writer);
  }
}
