/*
 * Reader context: target document, strings by id, font table, strictness, compatibility mode and
 * version, plus calls for warnings, header/footer registration and list definitions.
 */
using Aspose.Words;

internal interface IReaderContext
{
	DocumentBase GetDocument();

	string GetString(int id);

	FontTable GetFontTable();

	bool IsStrict();

	CompatibilityMode GetCompatibilityMode();

	[AbstractMarker(true)]
	void Warn(WarningType warningType, string description);

	int GetVersion();

	[AbstractMarker(true)]
	void AddHeaderFooter(HeaderFooter headerFooter);

	[AbstractMarker(true)]
	void RegisterList(ListDefinition list, bool isStyle);
}
