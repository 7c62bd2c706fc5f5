using Aspose.Words;

/// <summary>
/// Position in document text reporting its run, node, character, offset, length, index, kind, and
/// validity, end, field and hidden flags.
/// </summary>
internal interface ITextPosition
{
	bool IsValid();

	TextRun GetRun();

	PositionKind GetKind();

	bool IsAtEnd();

	char GetChar();

	Node GetNode();

	bool IsInField();

	int GetOffset();

	int GetLength();

	int GetIndex();

	bool IsHidden();
}
