/// <summary>
/// Abstract selector node base that adds no members of its own.
/// </summary>
internal abstract class SelectorComponent : SelectorNode
{
}
