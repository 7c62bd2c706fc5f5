/*
 * Base for layout nodes that own children. It keeps first and last child pointers, a dirty flag, a
 * suspension flag, an owner, cached metadata and a stored size. AppendChild and RemoveChild
 * refresh this node and its ancestors before fixing the first and last pointers. Refresh
 * propagates an invalidation upward, downward or both, depending on its flags, clearing cached
 * metadata and dirty state as it goes. Clone, ClearOwner and ResetLayout treat the children as a
 * sibling chain that starts at the first child.
 */
using System;
using System.Collections;

internal abstract class LayoutContent : LayoutNode
{
	private bool suspended;
	private bool dirty;
	private LayoutNode lastChild;
	private LayoutNode firstChild;
	private NodeBase owner;
	private DrawingSource metadata;
	/// <summary>
	/// Width and height stay int.MinValue until SetWidth or SetHeight is called.
	/// </summary>
	private int width = int.MinValue;
	private int height = int.MinValue;

	protected LayoutContent()
	{
	}

	internal override bool IsDirty()
	{
		return this.dirty;
	}
	
	internal override void SetDirty(bool value)
	{
		this.dirty = value;
	}
	
	internal override LayoutNode Clone()
	{
		// The copy keeps no child links and no owner, so it starts childless and ownerless.
		LayoutContent e = (LayoutContent) base.Clone();
		e.SetFirstChild(null);
		e.SetLastChild(null);
		e.owner = null;
		return e;
	}
	
	[AbstractMarker(true)]
	internal override bool Refresh(LayoutFlags flags)
	{
		// Returns true without doing work when the node is clean and no descendant refresh is
		// requested, or whenever the node is suspended. A return of false means a refresh ran.
		if ((this.IsDirty() == false && (flags & LayoutFlags.Descendants) == 0) || this.IsSuspended())
		{
			return true;
		}
		
		LayoutHelper2.OnRefresh(flags, this);
		// Cached metadata is dropped on every refresh that runs.
		SetMetadata(null);
		
		if ((flags & LayoutFlags.Ancestors) != 0)
		{
			if (GetParent() != null)
			{
				GetParent().Refresh(flags);
			}
			if (this.GetStory() != null)
			{
				this.GetStory().UpdateLayout();
			}
		}
		
		if ((flags & LayoutFlags.Self) != 0)
		{
			this.SetDirty(false);
		}
		
		// Children of Line nodes are not visited. Each visited child gets Self added to the flags,
		// so it clears its own dirty flag.
		if ((flags & LayoutFlags.Descendants) != 0 && this.GetKind() != NodeKind.Line)
		{
			for (LayoutNode child = this.GetFirstChild(); child != null; child = child.GetNextSibling())
			{
				child.Refresh(flags | LayoutFlags.Self);
			}
		}
		return false;
	}
	
	protected int ComputeBottom()
	{
		// Requires a first child. Walks the leading run of dirty children and returns the bottom
		// of its last member, computed as Y plus the larger of inner and outer height; returns 0
		// when the first child is clean. Example: dirty children at Y 0 and 100 followed by a
		// clean one, where the second has inner height 40 and outer height 60, give 160.
		LayoutNode last = this.GetFirstChild();
		while (last.IsDirty())
		{
			LayoutNode right = last.GetNextSibling();
			if (right == null || right.IsDirty() == false)
			{
				return last.GetY() + Math.Max(last.GetInnerHeight(), last.GetOuterHeight());
			}
			last = right;
		}
		return 0;
	}
	
	[AbstractMarker(true)]
	internal override int Width()
	{
		return this.width;
	}
	
	internal override void SetWidth(int value)
	{
		this.width = value;
	}
	
	[AbstractMarker(true)]
	internal override int Height()
	{
		return this.height;
	}
	
	internal override void SetHeight(int value)
	{
		this.height = value;
	}
	
	internal virtual int GetLeftInset()
	{
		return 0;
	}
	
	internal virtual int GetTopInset()
	{
		return 0;
	}
	
	internal virtual int GetRightInset()
	{
		return 0;
	}
	
	internal virtual int GetBottomInset()
	{
		return 0;
	}
	
	internal virtual int GetContentWidth()
	{
		// Content width excludes only the right inset; GetInnerWidth then removes the left inset
		// as well.
		return this.Width() - this.GetRightInset();
	}
	
	internal int GetInnerWidth()
	{
		return this.GetContentWidth() - this.GetLeftInset();
	}
	
	internal virtual void AppendChild(LayoutNode child)
	{
		// AttachTo runs first, and the checks below read the sibling links as they stand after it.
		// The child becomes last if it follows the current last child, and first if it precedes
		// the current first child.
		child.AttachTo(this);
		this.Refresh(LayoutFlags.Self | LayoutFlags.Ancestors);
		child.SetParent(this);
		
		if (this.GetLastChild() == null || child.GetPreviousSibling() == this.GetLastChild())
		{
			this.SetLastChild(child);
		}
		
		if (this.GetFirstChild() == null || child.GetNextSibling() == this.GetFirstChild())
		{
			this.SetFirstChild(child);
		}
	}
	
	internal virtual void RemoveChild(LayoutNode child, bool invalidate)
	{
		child.DetachFrom(this);
		this.Refresh(LayoutFlags.Self | LayoutFlags.Ancestors);
		
		// The first and last pointers are repaired from the child's sibling links before its
		// parent is cleared.
		if (this.GetFirstChild() == child)
		{
			this.SetFirstChild(child.GetNextSibling());
		}
		if (this.GetLastChild() == child)
		{
			this.SetLastChild(child.GetPreviousSibling());
		}
		
		child.SetParent(null);
		
		// With invalidate set, a node that is left without children detaches itself.
		if (invalidate && this.HasNoChildren())
		{
			this.Detach();
		}
	}
	
	internal virtual void ReparentChildren(LayoutNode child, LayoutContent newParent)
	{
		if (newParent == this)
		{
			return;
		}
		if (newParent == null)
		{
			newParent = this.GetContainer();
		}
		
		// Without a target, the container receives the children. The loop walks the nodes that
		// follow the target and repeatedly moves each one's last child into it, so children arrive
		// from the end backwards. It stops once the given child has moved or the chain ends.
		newParent.Refresh(LayoutFlags.Descendants);
		
		bool update = true;
		for (LayoutContent currentColumn = newParent.GetNextNode(); update; currentColumn = currentColumn.GetNextNode())
		{
			if (currentColumn == null)
			{
				break;
			}
			
			while (update)
			{
				if (currentColumn.GetLastChild() == null)
				{
					break;
				}
				
				if (currentColumn.GetLastChild() == child)
				{
					update = false;
				}
				
				currentColumn.GetLastChild().MoveTo(newParent);
			}
		}
	}
	
	/// <summary>
	/// Moves specified row to another column.
	/// </summary>
	internal void MoveChild(LayoutNode row, LayoutContent column)
	{
		if (row.GetParent() == column)
		{
			return;
		}
		
		bool isRowMovement = true;
		// A column left empty is detached only if the target column is on another page; a node of
		// any other kind is always detached when emptied.
		if (this.GetKind() == NodeKind.Column)
		{
			ColumnLayout thisRow = (ColumnLayout) this;
			ColumnLayout thatRow = (ColumnLayout) column;
			
			isRowMovement = thisRow.GetPage() != thatRow.GetPage();
		}
		
		this.RemoveChild(row, isRowMovement);
		column.AppendChild(row);
	}
	
	/// <summary>
	/// The first child of this element.
	/// </summary>
	internal LayoutNode GetFirstChild()
	{
		return this.firstChild;
	}
	
	internal void SetFirstChild(LayoutNode value)
	{
		this.firstChild = value;
	}
	
	/// <summary>
	/// The last child of this element.
	/// </summary>
	internal LayoutNode GetLastChild()
	{
		return this.lastChild;
	}
	
	internal void SetLastChild(LayoutNode value)
	{
		this.lastChild = value;
	}
	
	internal LayoutContent GetPreviousNode()
	{
		return (LayoutContent) this.previousNode;
	}
	
	internal LayoutContent GetNextNode()
	{
		return (LayoutContent) this.nextNode;
	}
	
	internal bool HasNoChildren()
	{
		return (this.GetFirstChild() == null);
	}
	
	internal LayoutNode [] GetChildRange(LayoutNode first, LayoutNode last)
	{
		if (first == null)
		{
			first = this.GetFirstChild();
		}
		
		ArrayList result = new ArrayList();
		// Collects children from first up to, but not including, last, and stops early at a node
		// whose parent is not this node. A null first means start at the first child; no match
		// yields an empty array.
		for (; first != null; first = first.GetNextSibling())
		{
			if (last == first)
			{
				break;
			}
			if (this != first.GetParent())
			{
				break;
			}
			
			result.Add(first);
		}
		
		LayoutNode [] retValue = new LayoutNode [result.Count];
		for (int i = 0; i < retValue.Length; i++)
		{
			retValue [i] = (LayoutNode) result [i];
		}
		return retValue;
	}
	
	internal bool IsSuspended()
	{
		return this.suspended;
	}
	
	internal void SetSuspended(bool value)
	{
		this.suspended = value;
	}
	
	internal bool IsDescendantOf(LayoutNode ancestor)
	{
		// The walk starts at the node itself, so a node counts as its own descendant.
		for (LayoutNode node = this; node != null; node = node.GetParent())
		{
			if (node == ancestor)
			{
				return true;
			}
		}
		return false;
	}
	
	internal virtual bool IsFixedSize()
	{
		return false;
	}
	
	internal NodeBase GetOwner()
	{
		return this.owner;
	}
	
	internal void SetOwner(NodeBase value)
	{
		this.owner = value;
	}
	
	internal virtual void ClearOwner()
	{
		this.SetOwner(null);
		// Every child must be a LayoutContent, because each one is cast before the recursion.
		for (LayoutContent child = (LayoutContent) this.GetFirstChild(); child != null; child = (LayoutContent) child.GetNextSibling())
		{
			child.ClearOwner();
		}
	}
	
	[AbstractMarker(true)]
	internal override DrawingSource GetMetadata()
	{
		return this.metadata;
	}
	
	internal override void SetMetadata(DrawingSource value)
	{
		this.metadata = value;
	}
	
	internal override void ResetLayout()
	{
		base.ResetLayout();
		// Resets this node, then recurses through the whole subtree.
		for (LayoutNode child = this.GetFirstChild(); child != null; child = child.GetNextSibling())
		{
			child.ResetLayout();
		}
	}
	
	internal void TraverseNextNodes()
	{
		LayoutNode firstRow = this.nextNode;
		for (LayoutNode previousRow = firstRow; previousRow != null; previousRow = previousRow.nextNode)
		{
		}
	}
	
	internal void TraversePreviousNodes()
	{
		LayoutNode lastRow = this.GetPreviousSibling();
		for(LayoutNode nextRow = lastRow; nextRow != null; nextRow = nextRow.GetPreviousSibling())
		{
		}
	}
}
