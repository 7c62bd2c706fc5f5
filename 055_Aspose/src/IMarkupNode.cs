/// <summary>
/// Read-only view of a markup tree node: navigation to parent, first child, siblings and a children
/// array, kind tests for element, text and comment, name, namespace, prefix, attributes and text,
/// plus a settable processed flag.
/// </summary>
internal interface IMarkupNode
{
	IMarkupNode GetParent();

	IMarkupNode GetFirstChild();

	IMarkupNode GetNextSibling();

	IMarkupNode GetPreviousSibling();

	IMarkupNode[] GetChildren();

	bool IsElement();

	bool IsText();

	bool IsComment();

	bool IsEmpty();

	bool HasChildren();

	bool HasAttributes();

	string GetName();

	string GetAttribute(string name);

	string GetAttribute(string name, string namespaceUri);

	string[] GetAttributeNames();

	string GetText();

	string GetNamespaceUri();

	string GetPrefix();

	bool IsProcessed();

	void SetProcessed(bool processed);
}
