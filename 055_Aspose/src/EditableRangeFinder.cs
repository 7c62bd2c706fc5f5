/*
 * Searches the node tree under a given node for the editable range start or end that has a given
 * id. A private instance is set to look for starts only or ends only, then passed to the node's
 * Accept. The search stops at the first match, and the result is read back from a field once
 * Accept returns.
 */
using Aspose.Words;
using System;

internal sealed class EditableRangeFinder : DocumentVisitor
{
	private readonly int id;

	/// <summary>
	/// When true, only starts are compared with id; when false, only ends are.
	/// </summary>
	private readonly bool findStart;

	/// <summary>
	/// Stays null when no matching node is visited, and FindStart then returns null.
	/// </summary>
	private EditableRangeStart foundStart;

	private EditableRangeEnd foundEnd;

	private EditableRangeFinder(int id, bool findStart)
	{
		this.id = id;
		this.findStart = findStart;
	}

	internal static EditableRangeStart FindStart(Node node, int id)
	{
		EditableRangeFinder finder = new EditableRangeFinder(id, true);
		node.Accept(finder);
		return finder.foundStart;
	}

	internal static EditableRangeEnd FindEnd(Node node, int id)
	{
		if (node == null)
		{
			throw new ArgumentNullException("node");
		}
		EditableRangeFinder finder = new EditableRangeFinder(id, false);
		node.Accept(finder);
		return finder.foundEnd;
	}

	/// <summary>
	/// Runs the same search as FindStart but throws InvalidOperationException instead of returning
	/// null when nothing matches.
	/// </summary>
	internal static EditableRangeStart GetStart(Node node, int id)
	{
		EditableRangeStart editableRangeStart = EditableRangeFinder.FindStart(node, id);
		if (editableRangeStart == null)
		{
			throw new InvalidOperationException(string.Format("Cannot find an editable range with Id='{0}' in the document.", id));
		}
		return editableRangeStart;
	}

	internal static EditableRangeEnd GetEnd(Node node, int id)
	{
		EditableRangeEnd editableRangeEnd = EditableRangeFinder.FindEnd(node, id);
		if (editableRangeEnd == null)
		{
			throw new InvalidOperationException(string.Format("Cannot find an editable range with Id='{0}' in the document.", id));
		}
		return editableRangeEnd;
	}

	public override VisitorAction VisitEditableRangeStart(EditableRangeStart editableRangeStart)
	{
		if (this.findStart && this.id == editableRangeStart.Id)
		{
			this.foundStart = editableRangeStart;
			// Stop ends the traversal, so the first match in visit order is kept: of two starts
			// with Id 3, the one visited earlier is returned.
			return VisitorAction.Stop;
		}
		return VisitorAction.Continue;
	}

	public override VisitorAction VisitEditableRangeEnd(EditableRangeEnd editableRangeEnd)
	{
		if (!this.findStart && this.id == editableRangeEnd.Id)
		{
			this.foundEnd = editableRangeEnd;
			return VisitorAction.Stop;
		}
		return VisitorAction.Continue;
	}
}
