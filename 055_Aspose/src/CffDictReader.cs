/*
 * Collects the operands of a CFF DICT and files them under the operator that follows them. Callers
 * read bytes with ReadByte, add numbers as operands, and call StoreOperator when an operator byte
 * ends the group.
 */
using Aspose.Words;
using Aspose.Words.Drawing;
using System;
using System.Collections;
using System.Runtime.CompilerServices;

internal sealed class CffDictReader
{
  private readonly byte[] data;
  private int position;
  private ArrayList operands = new ArrayList();
  private readonly ShapeCollectionIndex entries = new ShapeCollectionIndex();

  public CffDictReader(byte[] data) => this.data = data;

  public byte ReadByte()
  {
    // Reading past the end of the data throws instead of returning a value, so a truncated DICT
    // fails loudly.
    if (this.position >= this.data.Length)
      throw new InvalidOperationException("Invalid CFF DICT data.");
    return this.data[this.position++];
  }

  public void AddIntOperand(int value) => this.operands.Add(value);

  public void AddRealOperand(double value) => this.operands.Add(value);

  public void StoreOperator(int op)
  {
    this.entries.method_0(op, this.operands);
    // The list is replaced rather than cleared, so the list just passed to entries is not reused
    // for the next operator.
    this.operands = new ArrayList();
  }

  public ShapeCollectionIndex GetEntries() => this.entries;

  public bool IsAtEnd() => this.position >= this.data.Length;
}
