/// <summary>
/// Qualified name split into prefix, local name and namespace URI.
/// </summary>
internal interface IQualifiedName
{
	string GetPrefix();

	string GetLocalName();

	string GetNamespaceUri();
}
