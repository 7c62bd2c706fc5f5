/*
 * Clone context that also receives cloned node ranges together with their sources.
 */
using Aspose.Words;

internal interface IRangeCloneContext : ICloneContext
{
	[AbstractMarker(true)]
	void OnRangeCloned(NodeRange source, NodeRange clone);
}
