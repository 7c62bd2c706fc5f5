/// <summary>
/// Template item exposing its node, range and an arbitrary tag object.
/// </summary>
internal interface ITemplateItem
{
	[AbstractMarker(true)]
	TemplateNode GetNode();

	TemplateRange GetRange();

	[AbstractMarker(true)]
	object GetTag();
}
