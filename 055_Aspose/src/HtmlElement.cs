/*
 * Models an HTML element in the XHTML namespace as a tree node that holds a local name, an
 * attribute table, a child list and an active flag. A child joins its parent's child list inside
 * its constructor, so the parent must exist first, and a root gets index -1. Attribute reads come
 * from the table, and the language lookup walks up the parent chain. The void, foreign, custom,
 * preformatted and raw-text queries all report false.
 */
using System.Runtime.CompilerServices;

internal sealed class HtmlElement : IHtmlElement
{
	private string localName;

	private readonly int index;

	private readonly RelationshipTable attributes;

	private readonly HtmlElement parent;

	private readonly ChildList children;

	private bool isActive;

	internal HtmlElement(string localName)
		: this(localName, null)
	{
	}

	internal HtmlElement(string localName, HtmlElement parent)
	{
		this.localName = localName;
		this.attributes = new RelationshipTable(false);
		this.children = new ChildList();
		if (parent != null)
		{
			// The child registers with its parent during construction, so it is in the parent's
			// list before the constructor returns, and the value this call returns becomes the
			// element's index.
			this.index = parent.children.method_0(this);
			this.parent = parent;
			return;
		}
		this.index = -1;
	}

	internal static HtmlElement Create(string localName)
	{
		return new HtmlElement(localName);
	}

	internal static HtmlElement CreateChild(string localName, HtmlElement parent)
	{
		return new HtmlElement(localName, parent);
	}

	public string GetPrefix()
	{
		return string.Empty;
	}

	public string GetAttribute(string name)
	{
		return this.attributes[name] as string;
	}

	public string GetAttributeOrDefault(string name, string defaultValue)
	{
		if (!this.attributes.ContainsKey(name))
		{
			return defaultValue;
		}
		return (string)this.attributes[name];
	}

	public string[] GetClassNames()
	{
		// A missing class attribute reaches the splitter as an empty string, not null.
		string tokenTagList = this.GetAttributeOrDefault("class", string.Empty);
		return WhitespaceSplitter.smethod_10(tokenTagList);
	}

	public string GetLanguage()
	{
		string text = (string)this.attributes["lang"];
		// Any non-null lang ends the search, even an empty one. Otherwise the lookup recurses
		// upward, so a child without lang under a parent with lang="en" gets "en", and a root
		// without lang gets an empty string.
		if (text != null)
		{
			return text;
		}
		if (this.parent == null)
		{
			return string.Empty;
		}
		return this.parent.GetLanguage();
	}

	public IHtmlElement[] GetChildren()
	{
		return this.children.method_2();
	}

	public bool HasSingleChild()
	{
		return this.children.method_3() == 1;
	}

	[SpecialName]
	public bool IsVoid()
	{
		return false;
	}

	[SpecialName]
	public bool IsForeign()
	{
		return false;
	}

	[SpecialName]
	public bool IsCustom()
	{
		return false;
	}

	[SpecialName]
	public bool IsPreformatted()
	{
		return false;
	}

	[SpecialName]
	public bool IsRawText()
	{
		return false;
	}

	public IHtmlElement Parent()
	{
		return this.parent;
	}

	internal HtmlElement SetAttribute(string name, string value)
	{
		this.attributes.Add(name, value);
		// Returning the element lets several SetAttribute calls be chained in one expression.
		return this;
	}

	[SpecialName]
	public string NamespaceUri()
	{
		return "http://www.w3.org/1999/xhtml";
	}

	[SpecialName]
	public string LocalName()
	{
		return this.localName;
	}

	public void SetLocalName(string localName)
	{
		this.localName = localName;
	}

	[SpecialName]
	public bool IsActive()
	{
		return this.isActive;
	}

	[SpecialName]
	public void SetIsActive(bool isActive)
	{
		this.isActive = isActive;
	}
}
