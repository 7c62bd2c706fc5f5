/// <summary>
/// Supplies a style definition.
/// </summary>
internal interface IStyleSource
{
	StyleDefinition GetStyle();
}
