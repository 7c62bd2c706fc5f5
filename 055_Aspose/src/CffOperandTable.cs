/// <summary>
/// Base for an operand table read from CFF data; Create returns a FixedOperandTable for predefined
/// offsets and otherwise seeks there and reads a VariableOperandTable.
/// </summary>
internal abstract class CffOperandTable
{
	public abstract int GetOperand(int index);

	[AbstractMarker(true)]
	public abstract void WriteOperands(CffDataWriter writer);

	public abstract int GetLength();

	protected CffOperandTable()
	{
	}

	public static CffOperandTable Create(CffSectionReader reader, int offset)
	{
		if (FixedOperandTable.IsPredefined(offset))
		{
			return new FixedOperandTable(offset);
		}
		reader.SeekTo(offset);
		return VariableOperandTable.Read(reader);
	}
}
