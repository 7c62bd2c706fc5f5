/// <summary>
/// Visitor with one method per record type, document, text, image, shape, table, field, list,
/// section and style, so an implementation handles all nine.
/// </summary>
internal interface IRecordVisitor
{
	void VisitDocument(DocumentRecord record);

	void VisitText(TextRecord record);

	void VisitImage(ImageRecord record);

	void VisitShape(ShapeRecord record);

	void VisitTable(TableRecord record);

	void VisitField(FieldRecord record);

	void VisitList(ListRecord record);

	void VisitSection(SectionRecord record);

	void VisitStyle(StyleRecord record);
}
