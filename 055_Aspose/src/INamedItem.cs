/// <summary>
/// Exposes a read-only Name property.
/// </summary>
internal interface INamedItem
{
	string Name { get; }
}
