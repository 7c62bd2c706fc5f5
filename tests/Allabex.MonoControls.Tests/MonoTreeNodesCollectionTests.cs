/*
 * Adds three nodes to a tree and clears it. It then checks that each node has lost its control and
 * that one of them can join a new tree.
 */
using Allabex.Core.MonoControls.MonoWinTree;
using Xunit;
using MonoApplication = Allabex.Core.MonoControls.Application;

namespace Allabex.MonoControls.Tests
{
	public class MonoTreeNodesCollectionTests
	{
		static MonoTreeNodesCollectionTests()
		{
			MonoApplication.Init();
		}

		// Clear detaches every node, so each can be added to another tree.
		[Fact]
		public void Clear_DetachesEveryNode()
		{
			var tree = new MonoTree();
			MonoTreeNode a = tree.Nodes.Add("a", "A");
			MonoTreeNode b = tree.Nodes.Add("b", "B");
			MonoTreeNode c = tree.Nodes.Add("c", "C");

			tree.Nodes.Clear();

			Assert.Equal(0, tree.Nodes.Count);
			Assert.Null(a.Control);
			Assert.Null(b.Control);
			Assert.Null(c.Control);
			// There is no assert here; the test fails only if adding the cleared node throws.
			new MonoTree().Nodes.Add(b);
		}
	}
}
