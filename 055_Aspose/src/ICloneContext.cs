/*
 * Callback that receives a source node together with the clone made from it.
 */
using Aspose.Words;

internal interface ICloneContext
{
	void OnCloned(Node source, Node clone);
}
