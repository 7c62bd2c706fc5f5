/*
 * Page rendering sink: Initialize takes page size and setup, Start/End pairs frame pages,
 * sections, tables, rows, cells and text, and spans, shapes and images render singly; Finish,
 * GetOutput and IsCancelled complete the contract.
 */
using System.Drawing;

internal interface IPageRenderer
{
	void Initialize(SizeF size, PageSetupInfo setup);

	[AbstractMarker(true)]
	void StartPage(PageFrame page);

	void EndPage(PageFrame page);

	void StartSection(SectionFrame section);

	void EndSection(SectionFrame section);

	[AbstractMarker(true)]
	IRenderedItem RenderShape(ShapeFrame shape);

	[AbstractMarker(true)]
	IRenderedItem RenderImage(ImageFrame image);

	void StartTable(TableFrame table);

	void EndTable(TableFrame table);

	void StartCell(CellFrame cell);

	void EndCell(CellFrame cell);

	void StartRow(RowFrame row);

	void EndRow(RowFrame row);

	[AbstractMarker(true)]
	void StartText(TextFrame text);

	void EndText(TextFrame text);

	void RenderSpan(TextSpan span);

	void Finish();

	IRenderedItem GetCurrentItem();

	IRenderOutput GetOutput();

	bool IsCancelled();
}
