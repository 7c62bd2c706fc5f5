/// <summary>
/// Links a keyed attribute set to its owner, and each owner to a parent owner.
/// </summary>
internal interface IAttributeOwner
{
	IKeyedAttributes GetAttributes();

	IAttributeOwner GetParent();
}
