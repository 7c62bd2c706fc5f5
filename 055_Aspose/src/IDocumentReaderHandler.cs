/*
 * Event-style sink for document content: calls open and close the document, sections, stories,
 * tables, rows, cells, fields, shapes, bookmarks, footnotes, comments and smart tags, and deliver
 * text, characters and special characters with their run properties. Beside structural events it
 * takes configuration, warnings, document variables, sub-documents and editable ranges, and
 * answers queries for the current field type and smart tag.
 */
using System;
using Aspose.Words;
using Aspose.Words.Drawing;
using Aspose.Words.Drawing.Charts;
using Aspose.Words.Fields;
using Aspose.Words.Markup;

internal interface IDocumentReaderHandler
{
	[AbstractMarker(true)]
	void StartDocument();

	[AbstractMarker(true)]
	void EndDocument(bool complete);

	void SetConfiguration(ConfigurationSource configuration);

	void StartSection();

	void EndSection();

	[AbstractMarker(true)]
	void StartBody();

	void StartHeaderFooter(HeaderFooterType headerFooterType);

	[AbstractMarker(true)]
	void EndStory();

	void StartStory(StoryType storyType);

	void StartTable();

	void EndTable();

	/// <summary>
	/// Paragraph content and its properties are handed over when the paragraph ends; the interface
	/// declares no paragraph start call.
	/// </summary>
	[AbstractMarker(true)]
	void EndParagraph(ParagraphBuilder paragraph, RunProperties properties);

	void AddText(string text, RunProperties properties);

	[AbstractMarker(true)]
	void AddChar(char value, RunProperties properties);

	void AddSpecialChar(SpecialChar specialChar, RunProperties properties);

	void StartField(RunProperties properties, FieldType fieldType, string code);

	[AbstractMarker(true)]
	void AddOleObject(RunProperties properties, OleEmbeddingAdapter oleObject);

	/// <summary>
	/// All field marks share this one call, with isSeparator telling a separator mark from the
	/// other kind and dirty and locked state passed alongside.
	/// </summary>
	[AbstractMarker(true)]
	void AddFieldMark(RunProperties properties, bool isSeparator, bool isDirty, bool isLocked);

	/// <summary>
	/// AddShape takes any ShapeBase as a single event, whereas StartShape and EndShape take a Shape
	/// as a bracketing pair.
	/// </summary>
	void AddShape(ShapeBase shape);

	void StartShape(Shape shape);

	[AbstractMarker(true)]
	void EndShape(Shape shape);

	/// <summary>
	/// A bookmark starts with a name and an id but ends with the name alone, so an implementation
	/// can pair an end with its start only by name.
	/// </summary>
	void StartBookmark(string name, int id);

	void EndBookmark(string name);

	void StartFootnote(FootnoteType footnoteType, bool isAuto, string mark, RunProperties properties);

	void EndFootnote();

	void StartComment(int id, int parentId, string author, string initials, DateTime date, RunProperties properties);

	void EndComment();

	/// <summary>
	/// Comment ranges, unlike bookmarks, carry the same integer id on both the start and the end
	/// call.
	/// </summary>
	void StartCommentRange(int id);

	void EndCommentRange(int id);

	void StartRow();

	[AbstractMarker(true)]
	void StartCell();

	void EndCell();

	/// <summary>
	/// Row properties arrive at EndRow, since StartRow takes no arguments, so they become known
	/// only after the row's cells.
	/// </summary>
	[AbstractMarker(true)]
	void EndRow(RowProperties properties);

	void StartSmartTag();

	void EndSmartTag();

	SmartTag GetCurrentSmartTag();

	void Flush();

	void AddSubDocument(SubDocument subDocument);

	FieldType GetCurrentFieldType();

	[AbstractMarker(true)]
	void Warn(WarningType warningType, string description);

	void AddEditableRangeStart(EditableRangeStart editableRangeStart);

	void AddEditableRangeEnd(EditableRangeEnd editableRangeEnd);

	void SetDocumentVariable(string name, string value);
}
