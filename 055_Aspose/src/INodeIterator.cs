/*
 * Iterator rooted at a composite node whose MoveNext takes the current node by ref, so it can
 * reassign the caller's variable as well as return a node.
 */
using Aspose.Words;

internal interface INodeIterator
{
	[AbstractMarker(true)]
	Aspose.Words.Node MoveNext(ref Aspose.Words.Node node);

	CompositeNode GetRoot();
}
