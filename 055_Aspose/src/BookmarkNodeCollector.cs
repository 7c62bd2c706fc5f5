/*
 * Gathers the bookmark start and end nodes in a range but drops any pair whose start and end both
 * lie inside it, keeping only unmatched nodes.
 */
using System.Collections;
using Aspose.Words;

internal sealed class BookmarkNodeCollector : NodeCollectorBase
{
	private BookmarkNodeCollector(NodeRange range) : base(range, new NodeType[]
	{
		NodeType.BookmarkStart,
		NodeType.BookmarkEnd
	})
	{
	}

	internal static ArrayList CollectBookmarks(NodeRange range)
	{
		BookmarkNodeCollector collector = new BookmarkNodeCollector(range);
		return collector.Collect();
	}

	protected override bool ShouldCollect()
	{
		IBookmarkNode current = (IBookmarkNode)this.GetCurrentNode();
		foreach (object obj in this.GetNodes())
		{
			IBookmarkNode bookmark = (IBookmarkNode)obj;
			// A repeated name means this node's partner was already gathered, so the earlier node
			// is removed and this one is skipped.
			if (bookmark.Name == current.Name)
			{
				this.GetNodes().Remove(bookmark);
				return false;
			}
		}
		return true;
	}
}
