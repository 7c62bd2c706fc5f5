/*
 * Records where an index-entry field (FieldXE) sits as a start position and, when the field has a
 * start paragraph, an end position, with -1 meaning there is no end. Create takes both positions
 * from the paragraph and its end node. Otherwise it locates the node at the field's Start and
 * leaves the end at -1. Any lookup that yields -1 throws the exception from
 * FieldXE.CreateInvalidPositionException, so a created range always has a real start.
 */
using Aspose.Words;
using Aspose.Words.Fields;
internal sealed class FieldRange2
{
	private readonly int startPosition;

	private readonly int endPosition;

	private readonly FieldContext context;

	private readonly FieldXE field;

	internal static FieldRange2 Create(FieldXE indexEntry, FieldContext fieldContext)
	{
		LinkNode paragraph = indexEntry.GetStartParagraph(fieldContext);
		int num;
		int num2;
		if (paragraph != null)
		{
			num = FormFieldNode.GetPosition(paragraph);
			FieldRange2.EnsureValidPosition(num);
			num2 = FormFieldNode.GetPosition(paragraph.GetEndNode());
			FieldRange2.EnsureValidPosition(num2);
		}
		else
		{
			FormFieldNode nodeOrComment = indexEntry.GetDocument().GetNodeLocator().FindNode(indexEntry.Start);
			num = FormFieldNode.GetPosition(nodeOrComment);
			FieldRange2.EnsureValidPosition(num);
			num2 = -1;
		}
		return new FieldRange2(num, num2, fieldContext, indexEntry);
	}

	private static void EnsureValidPosition(int position)
	{
		if (position == -1)
		{
			throw FieldXE.CreateInvalidPositionException();
		}
	}

	internal int GetStartPosition()
	{
		return startPosition;
	}

	internal int GetEndPosition()
	{
		return endPosition;
	}

	internal bool HasEnd()
	{
		return endPosition != -1;
	}

	/// <summary>
	/// A range with no end has endPosition -1, and startPosition can never be -1, so such a range
	/// is never collapsed.
	/// </summary>
	internal bool IsCollapsed()
	{
		return startPosition == endPosition;
	}

	internal FieldContext GetContext()
	{
		return context;
	}

	internal FieldXE GetField()
	{
		return field;
	}

	private FieldRange2(int start, int end, FieldContext fieldContext, FieldXE indexEntry)
	{
		startPosition = start;
		endPosition = end;
		context = fieldContext;
		field = indexEntry;
	}
}
