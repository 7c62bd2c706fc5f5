/// <summary>
/// Exposes the RenderedNode behind a rendered item.
/// </summary>
internal interface IRenderedItem
{
	RenderedNode GetNode();
}
