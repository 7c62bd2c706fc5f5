/*
 * Builds a node's text for comparison, with each kind of non-text node replaced by its own
 * one-character marker string. DecideAction chooses whether each node is processed, skipped or
 * only descended into, GetNodeMarker gives the text of leaf nodes, and GetCompositeMarker gives
 * the text that ends a composite node. The constructors set the start state and then call Build at
 * once, so the whole text exists once the object is created. Two shared state values steer
 * DecideAction during the walk: isProcessing turns output on and off at the range bounds, and
 * fieldDepth hides the inside of fields.
 */
using System;
using Aspose.Words;

internal sealed class FieldAwareTextBuilder : NodeTextBuilder
{
	/// <summary>
	/// Each marker is one private-use character turned into a string. The markers are not meant to
	/// stand for anything readable; they only let nodes of different kinds compare as different.
	/// </summary>
	static FieldAwareTextBuilder( )
	{
		ShapeMarker = '\uE001'.ToString( );
		RowMarker = '\uE003'.ToString( );
		CellEndMarker = '\uE004'.ToString( );
		TableMarker = '\uE006'.ToString( );
		SmartTagMarker = '\uE008'.ToString( );
		ParagraphMarker = '\uE00D'.ToString( );
		SectionEndMarker = '\uE00F'.ToString( );
		FieldEndMarker = '\uE016'.ToString( );
		OfficeMathMarker = '\uE010'.ToString( );
		FieldStartMarker = '\uE013'.ToString( );
		FootnoteMarker = '\uE014'.ToString( );
		CommentMarker = '\uE015'.ToString( );
		AbsoluteTabMarker = '\uE017'.ToString( );
	}
	/// <summary>
	/// Whole-node mode. Output is on from the first node. Both fields must be set before Build,
	/// because DecideAction reads them during that call.
	/// </summary>
	internal FieldAwareTextBuilder(Aspose.Words.Node node)
		:base(node) 
	{
		isProcessing = true;
		range = null;
		Build( );
	}

	/// <summary>
	/// Range mode. Output stays off until the walk reaches the range's start node, and it ends at
	/// the end node.
	/// </summary>
	internal FieldAwareTextBuilder(Aspose.Words.Node node, NodeRange nodeRange)
		:base(node) 
	{
		isProcessing = false;
		range = nodeRange;
		Build( );
	}

	internal static readonly string ShapeMarker;

	internal static readonly string RowMarker;

	internal static readonly string CellEndMarker;

	internal static readonly string TableMarker;

	internal static readonly string SmartTagMarker;

	internal static readonly string ParagraphMarker;

	internal static readonly string SectionEndMarker;

	internal static readonly string FieldEndMarker;

	internal static readonly string OfficeMathMarker;

	internal static readonly string FieldStartMarker;

	internal static readonly string FootnoteMarker;

	internal static readonly string CommentMarker;

	internal static readonly string AbsoluteTabMarker;

	private readonly NodeRange range;

	/// <summary>
	/// Counts the open FieldStart nodes. A FieldEnd never lowers it below zero.
	/// </summary>
	private int fieldDepth;

	private bool isProcessing;

	protected override NodeAction DecideAction(Aspose.Words.Node node)
	{
		// The end check comes before the start check. If the start and end are the same node, the
		// end wins: output turns off and only that node is processed.
		if (this.range != null && (object)node == (object)this.range.GetEnd().GetNode())
		{
			this.isProcessing = false;
			return NodeAction.Process;
		}

		if (this.range != null && (object)node == (object)this.range.GetStart().GetNode())
		{
			this.isProcessing = true;
			// A composite start node is not emitted itself. Only its children are walked, and they
			// are now emitted.
			if (node.IsComposite)
			{
				return NodeAction.OnlyProcessChildren;
			}
		}

		if (!this.isProcessing)
		{
			return NodeAction.OnlyProcessChildren;
		}

		// Only the outermost field start is processed. For the sequence start A, start B, end B,
		// end A, the depth runs 1 (processed), 2, 1, 0. Every node in between, including the
		// nested start, gets OnlyProcessChildren.
		if (node.NodeType == NodeType.FieldStart)
		{
			this.fieldDepth++;
			return ((this.fieldDepth == 1) ? NodeAction.Process : NodeAction.OnlyProcessChildren);
		}

		if (node.NodeType == NodeType.FieldEnd)
		{
			if (this.fieldDepth > 0)
			{
				this.fieldDepth--;
			}
			return NodeAction.OnlyProcessChildren;
		}

		if (this.fieldDepth > 0)
		{
			return NodeAction.OnlyProcessChildren;
		}

		switch (node.NodeType)
		{
			case NodeType.GroupShape:
			case NodeType.Shape:
				{
					// A shape, header/footer, table, comment, footnote, smart tag or OfficeMath
					// contributes its content only when it is the root being built. As a nested
					// node it is excluded, or skipped in the case of a header/footer.
					if ((object)node == (object)this.GetRootNode())
					{
						return NodeAction.Process;
					}
					return NodeAction.Exclude;
				}
			case NodeType.SpecialChar:
				{
					return NodeAction.Process;
				}
			case NodeType.StructuredDocumentTag:
				{
					return NodeAction.OnlyProcessChildren;
				}
			case NodeType.HeaderFooter:
				{
					if ((object)node == (object)this.GetRootNode())
					{
						return NodeAction.Process;
					}
					return NodeAction.Skip;
				}
			case NodeType.Table:
			case NodeType.Comment:
			case NodeType.Footnote:
			case NodeType.SmartTag:
			case NodeType.OfficeMath:
				{
					if ((object)node == (object)this.GetRootNode())
					{
						return NodeAction.Process;
					}
					return NodeAction.Exclude;
				}
			default:
				{
					return NodeAction.Process;
				}
		}
	}

	protected override string GetNodeMarker(Aspose.Words.Node node)
	{
		string result = (string)null;
		switch (node.NodeType)
		{
			case NodeType.OfficeMath:
				{
					result = FieldAwareTextBuilder.OfficeMathMarker;
					break;
				}
			case NodeType.GroupShape:
			case NodeType.Shape:
				{
					result = FieldAwareTextBuilder.ShapeMarker;
					break;
				}
			case NodeType.Comment:
				{
					result = FieldAwareTextBuilder.CommentMarker;
					break;
				}
			case NodeType.Footnote:
				{
					result = FieldAwareTextBuilder.FootnoteMarker;
					break;
				}
			case NodeType.FieldStart:
				{
					result = FieldAwareTextBuilder.FieldStartMarker;
					break;
				}
			case NodeType.FieldEnd:
				{
					result = FieldAwareTextBuilder.FieldEndMarker;
					break;
				}
			case NodeType.SmartTag:
				{
					result = FieldAwareTextBuilder.SmartTagMarker;
					break;
				}
			case NodeType.Table:
				{
					// The root table gives its real text. A nested table shows only as
					// TableMarker.
					if ((object)node == (object)this.GetRootNode())
					{
						result = node.GetText();
						break;
					}
					result = FieldAwareTextBuilder.TableMarker;
					break;
				}
			default:
				{
					// AbsolutePositionTab is checked by runtime type inside the default branch,
					// before falling back to the node's own GetText.
					if (node is Aspose.Words.AbsolutePositionTab)
					{
						result = FieldAwareTextBuilder.AbsoluteTabMarker;
						break;
					}
					result = node.GetText();
					break;
				}
		}
		return result;
	}

	protected override string GetCompositeMarker(Aspose.Words.CompositeNode compositeNode)
	{
		string result;
		if (compositeNode.NodeType == Aspose.Words.NodeType.Paragraph)
		{
			Aspose.Words.Paragraph paragraph = (Aspose.Words.Paragraph)compositeNode;
			// A section's last paragraph ends with SectionEndMarker when more sections follow. In
			// the final section it ends with FieldEndMarker.
			if (paragraph.IsEndOfSection)
			{
				if (!paragraph.ParentSection.IsLastChildNode())
				{
					result = FieldAwareTextBuilder.SectionEndMarker;
					return result;
				}
				result = FieldAwareTextBuilder.FieldEndMarker;
				return result;
			}
			else
			{
				var type = GetRootNode().NodeType;

				// A cell's last paragraph gets CellEndMarker only when building a Cell or Row.
				// Under any other root it ends like a normal paragraph.
				if (paragraph.IsEndOfCell)
				{
					if ((type == Aspose.Words.NodeType.Cell) || (type == NodeType.Row))
					{
						result = FieldAwareTextBuilder.CellEndMarker;
						return result;
					}
					result = FieldAwareTextBuilder.ParagraphMarker;
					return result;
				}
				// When the root is a footnote, its last direct child paragraph ends with
				// FieldEndMarker and not ParagraphMarker.
				if (type == NodeType.Footnote && ((object)compositeNode.ParentNode == (object)GetRootNode()) && compositeNode.IsLastChildNode())
				{
					result = FieldAwareTextBuilder.FieldEndMarker;
					return result;
				}
				result = FieldAwareTextBuilder.ParagraphMarker;
				return result;
			}
		}
		if (compositeNode.NodeType == NodeType.Row)
		{
			result = FieldAwareTextBuilder.RowMarker;
			return result;
		}
		// Composite nodes other than paragraphs and rows keep their own end marker.
		result = compositeNode.EndMarker();
		return result;
	}

	internal string GetComparisonText()
	{
		// The text is passed through NodeTextConverter.Normalize before comparisons use it.
		return NodeTextConverter.Normalize(this.GetBuiltText());
	}
}
