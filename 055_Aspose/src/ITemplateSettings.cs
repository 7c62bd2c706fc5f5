/*
 * Template settings that also act as a character reader: start and end tags, tag prefix,
 * strictness and cleanup flags, maximum depth, an integer options value and the data source.
 */
using Aspose.Words.Drawing.Charts;

internal interface ITemplateSettings : ICharReader
{
	ITemplateItem GetStartTag();

	ITemplateItem GetEndTag();

	bool IsStrict();

	bool AllowMissingMembers();

	bool RemoveEmptyParagraphs();

	bool InlineErrors();

	bool UseWholeParagraph();

	string GetTagPrefix();

	int GetMaxDepth();

	int GetOptions();

	object GetDataSource();
}
