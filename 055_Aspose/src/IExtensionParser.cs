/// <summary>
/// Parses raw extension bytes named by an object identifier within a context.
/// </summary>
internal interface IExtensionParser
{
	ParsedExtension Parse(ObjectIdentifier identifier, ExtensionContext context, byte[] data);
}
