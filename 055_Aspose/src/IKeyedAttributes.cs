/// <summary>
/// Integer-keyed attribute set that knows its owner and can clone itself.
/// </summary>
internal interface IKeyedAttributes
{
	object GetAttr(int key);

	void SetAttr(int key, object value);

	IAttributeOwner GetOwner();

	void SetOwner(IAttributeOwner owner);

	IKeyedAttributes Clone();
}
