/*
 * Clones a node under a given parent, deep or shallow, through a clone context.
 */
using Aspose.Words;

internal interface INodeCloner
{
	[AbstractMarker(true)]
	Node Clone(Node source, Node parent, bool deep, ICloneContext context);
}
