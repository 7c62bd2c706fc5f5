/// <summary>
/// Renders fills for a fill path with a mode, or for a chart path shape, through a transformer.
/// </summary>
internal interface IFillRenderer
{
	void Render(FillPath path, FillMode mode, ITransformer transformer);

	void Render(ChartPathShape shape, ITransformer transformer);

	FillKind GetKind();
}
