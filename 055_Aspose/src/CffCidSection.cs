/*
 * Rewrites a CID-keyed CFF font: the constructor reads the FDSelect data and the FDArray font
 * dicts, plus each font dict's private dict and optional local subroutines. WriteFont then trims
 * dict entries, recomputes every offset, and writes the sections in the same order the offsets
 * were computed. The four per-font arrays are parallel: index i in each belongs to the same
 * FDArray entry, and a null local subr entry means that private dict has no Subrs.
 */
using Aspose.Words;
using Aspose.Words.Drawing;
using System;
using System.Collections;
using System.Runtime.CompilerServices;

internal sealed class CffCidSection : CffFont
{
  private readonly CffIndex fdSelect;
  private readonly TopDict[] fontDicts;
  private readonly TopDict[] privateDicts;
  private readonly CffIndex2[] localSubrIndexes;

  public CffCidSection(CffSectionReader reader, CffHeader header, CffIndex2 nameIndex, TopDict topDict, CffIndex2 stringIndex, CffIndex2 globalSubrIndex, CffIndex2 charStringsIndex, CffCharset charset)
    : base(header, nameIndex, topDict, stringIndex, globalSubrIndex, charStringsIndex, charset)
  {
    // A zero offset is taken to mean the entry is absent, and a CID font cannot be read without
    // both FDSelect and FDArray, so either one being zero is rejected.
    if (topDict.GetFdSelectOffset() == 0 || topDict.GetFdArrayOffset() == 0)
      throw new InvalidOperationException("Invalid CFF data.");
    reader.SeekTo(topDict.GetFdSelectOffset());
    // The glyph count comes from the CharStrings index, so FDSelect is read with one font-dict
    // choice per glyph.
    this.fdSelect = CffIndex.smethod_0(reader, charStringsIndex.GetCount());
    reader.SeekTo(topDict.GetFdArrayOffset());
    CffIndex2 fdArray = reader.ReadIndex();
    this.fontDicts = new TopDict[fdArray.GetCount()];
    this.privateDicts = new TopDict[fdArray.GetCount()];
    this.localSubrIndexes = new CffIndex2[fdArray.GetCount()];
    for (int index = 0; index < fdArray.GetCount(); ++index)
    {
      TopDict fontDict = TopDictParser.ParseTopDict(fdArray.GetItem(index));
      this.fontDicts[index] = fontDict;
      if (fontDict.GetPrivateSize() == 0)
        throw new InvalidOperationException("Invalid CFF data.");
      // The value from GetPrivateSize serves as the seek position and GetPrivateOffset as the
      // number of bytes to read, and UpdateOffsets writes them back with the same roles.
      reader.SeekTo(fontDict.GetPrivateSize());
      TopDict privateDict = TopDictParser.ParseTopDict(reader.ReadBytes(fontDict.GetPrivateOffset()));
      this.privateDicts[index] = privateDict;
      if (privateDict.GetSubrsOffset() != 0)
      {
        // The Subrs offset is relative to the start of its private dict, so it is added to that
        // dict's position.
        reader.SeekTo(fontDict.GetPrivateSize() + privateDict.GetSubrsOffset());
        this.localSubrIndexes[index] = reader.ReadIndex();
      }
      else
        this.localSubrIndexes[index] = null;
    }
  }

  public override void WriteFont(ByteWriter byteWriter)
  {
    // Entries are removed first so the dict sizes measured in UpdateOffsets match what is written.
    // Offsets must be set before WriteSections, because the dicts are written with those offsets
    // inside them.
    this.RemoveUnusedEntries();
    this.UpdateOffsets();
    this.WriteSections(byteWriter);
  }

  [SpecialName]
  public override bool IsCidFont() => true;

  private void RemoveUnusedEntries()
  {
    this.topDict.RemoveEncoding();
    this.topDict.RemovePrivate();
    if (this.GetCharset() == null)
      this.topDict.RemoveCharset();
    for (int index = 0; index < this.fontDicts.Length; ++index)
    {
      this.fontDicts[index].RemoveCharset();
      this.fontDicts[index].RemoveEncoding();
      if (this.localSubrIndexes[index] == null)
        this.privateDicts[index].RemoveSubrs();
    }
  }

  private void UpdateOffsets()
  {
    int topDictSize = this.topDict.GetSize();
    int topDictIndexSize = CffIndex2.ComputeSize(1, topDictSize);
    // Adds up the sizes of everything WriteSections emits before the charset: header, name index,
    // a one-entry Top DICT index, string index and global subrs.
    int offset = this.header.GetSize() + this.nameIndex.GetSize() + topDictIndexSize + this.stringIndex.GetSize() + this.globalSubrIndex.GetSize();
    int charsetSize = 0;
    if (this.GetCharset() != null)
    {
      this.topDict.SetCharsetOffset(offset);
      charsetSize = this.GetCharset().GetSize();
    }
    // Layout after that point is charset (if any), FDSelect, CharStrings, then the FDArray index,
    // each starting where the previous one ends.
    this.topDict.SetFdSelectOffset(offset + charsetSize);
    this.topDict.SetCharStringsOffset(this.topDict.GetFdSelectOffset() + this.fdSelect.method_0());
    this.topDict.SetFdArrayOffset(this.topDict.GetCharStringsOffset() + this.charStringsIndex.GetSize());
    int fontDictsSize = 0;
    for (int index = 0; index < this.fontDicts.Length; ++index)
      fontDictsSize += this.fontDicts[index].GetSize();
    // Private dicts start right after the FDArray index, whose size depends on the entry count and
    // the total bytes of all font dicts.
    int privateOffset = CffIndex2.ComputeSize(this.fontDicts.Length, fontDictsSize) + this.topDict.GetFdArrayOffset();
    for (int index = 0; index < this.fontDicts.Length; ++index)
    {
      this.fontDicts[index].SetPrivateSize(privateOffset);
      int privateSize = this.privateDicts[index].GetSize();
      this.fontDicts[index].SetPrivateOffset(privateSize);
      int subrsSize = 0;
      if (this.localSubrIndexes[index] != null)
      {
        this.privateDicts[index].SetSubrsOffset(privateSize);
        subrsSize = this.localSubrIndexes[index].GetSize();
      }
      // Each private dict is immediately followed by its own local subrs, so its Subrs offset
      // equals its own size. For example, a 40-byte private dict at 1000 with 200 bytes of subrs
      // gets Subrs offset 40, and the next private dict starts at 1240.
      privateOffset += privateSize + subrsSize;
    }
  }

  private void WriteSections(ByteWriter byteWriter)
  {
    CffDataWriter writer = new CffDataWriter(byteWriter);
    this.header.Write(writer);
    this.nameIndex.Write(writer);
    this.WriteTopDictIndex(writer);
    this.stringIndex.Write(writer);
    this.globalSubrIndex.Write(writer);
    if (this.GetCharset() != null)
      this.GetCharset().Write(writer);
    this.fdSelect.method_1(writer);
    this.charStringsIndex.Write(writer);
    this.WriteFdArray(writer);
    for (int index = 0; index < this.privateDicts.Length; ++index)
    {
      // The private dict goes straight to byteWriter, while the subrs go through writer. Both end
      // up in the same stream, so the alternating order matches the offsets computed in
      // UpdateOffsets.
      this.privateDicts[index].WriteTo(byteWriter);
      if (this.localSubrIndexes[index] != null)
        this.localSubrIndexes[index].Write(writer);
    }
  }

  private void WriteFdArray(CffDataWriter writer)
  {
    // Builds a new index from the font dicts' current bytes, in array order, so the FDArray
    // reflects the offsets set in UpdateOffsets.
    ArrayList al = new ArrayList();
    for (int index = 0; index < this.fontDicts.Length; ++index)
      al.Add(this.fontDicts[index].GetBytes());
    new CffIndex2(al).Write(writer);
  }
}
