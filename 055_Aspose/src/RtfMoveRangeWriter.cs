/// <summary>
/// Writes the RTF groups that mark where a tracked move begins and ends, picking move-to or
/// move-from control words by kind. A start group carries the range name, an optional column span,
/// and the author index and date encoded as hex. An end group has no name of its own, so it finds
/// its matching start by id and reuses that name. A range whose name has no text writes nothing.
/// </summary>
internal sealed class RtfMoveRangeWriter
{
	private RtfMoveRangeWriter()
	{
	}

	internal static void WriteMoveRangeStart(RtfContext context, MoveRangeStart moveRangeStart, MoveRangeKind kind)
	{
		RtfWriter writer = context.GetWriter();
		if (CharacterClassifier.HasText(moveRangeStart.GetName()))
		{
			writer.StartGroup();
			string controlWord = (kind == MoveRangeKind.MoveTo) ? "\\*\\mvtof" : "\\*\\mvfmf";
			writer.WriteControlWord(controlWord);
			if (moveRangeStart.HasColumnRange())
			{
				writer.WriteControlWord("\\bkmkcolf", moveRangeStart.GetFirstColumn());
				writer.WriteControlWord("\\bkmkcoll", moveRangeStart.GetLastColumn());
			}
			writer.WriteText(moveRangeStart.GetName());
			writer.WriteDelimiter();
			short authorIndex = (short)context.GetAuthorTable().GetIndex(moveRangeStart.GetAuthor());
			int dateTime = LayoutHelper.ToDttm(moveRangeStart.GetDateTime());
			string encoded = RtfMoveRangeWriter.EncodeAuthorAndDate(authorIndex, dateTime);
			writer.WriteText(encoded);
			writer.EndGroup();
		}
	}

	internal static void WriteMoveRangeEnd(RtfContext context, DocumentNodeBase moveRangeEnd, MoveRangeKind kind)
	{
		string text = NodeLocator.FindMoveRangeStart(moveRangeEnd.Document, moveRangeEnd.GetId()).GetName();
		RtfWriter writer = context.GetWriter();
		if (CharacterClassifier.HasText(text))
		{
			writer.StartGroup();
			string controlWord = (kind == MoveRangeKind.MoveTo) ? "\\*\\mvtol" : "\\*\\mvfml";
			writer.WriteControlWord(controlWord);
			writer.WriteText(text);
			writer.EndGroup();
		}
	}

	/// <summary>
	/// Puts the author index in two bytes and the date in four, lowest byte first, then hex-encodes
	/// all six; for example, index 1 starts the output with bytes 01 00.
	/// </summary>
	private static string EncodeAuthorAndDate(short authorIndex, int dateTime)
	{
		byte[] array = new byte[6];
		for (int i = 0; i < 2; i++)
		{
			array[i] = (byte)authorIndex;
			authorIndex = (short)(authorIndex >> 8);
		}
		for (int j = 0; j < 4; j++)
		{
			array[2 + j] = (byte)dateTime;
			dateTime >>= 8;
		}
		return CharacterClassifier.ToHexString(array);
	}
}
