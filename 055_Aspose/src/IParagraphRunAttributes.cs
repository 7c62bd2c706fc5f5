/*
 * Run attribute store tied to a paragraph and its document, adding whole RunProperties get and set
 * and inherited lookup by property id.
 */
using Aspose.Words;

internal interface IParagraphRunAttributes : IRunAttributes
{
	Aspose.Words.Paragraph GetParagraph();

	DocumentBase GetDocument();

	RunProperties GetInheritedRunProperties(RunPropertyId id);

	RunProperties GetRunProperties();

	void SetRunProperties(RunProperties properties);
}
