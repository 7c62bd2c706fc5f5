/// <summary>
/// Receives output as Begin/End around the whole run and Start/End pairs for sections, tables, rows
/// and cells, with text spans, images and shapes; the image and shape calls return an
/// IRenderedItem.
/// </summary>
internal interface IFrameRenderer
{
	[AbstractMarker(true)]
	void Begin();

	void End();

	void StartSection(SectionFrame section);

	void EndSection(SectionFrame section);

	void StartTable(TableFrame table);

	void EndTable(TableFrame table);

	void StartCell(CellFrame cell);

	void EndCell(CellFrame cell);

	void StartRow(RowFrame row);

	void EndRow(RowFrame row);

	void RenderSpan(TextSpan span);

	void Flush();

	[AbstractMarker(true)]
	IRenderedItem RenderImage(ImageFrame image);

	[AbstractMarker(true)]
	IRenderedItem RenderShape(ShapeFrame shape);

	IRenderedItem GetCurrentItem();
}
