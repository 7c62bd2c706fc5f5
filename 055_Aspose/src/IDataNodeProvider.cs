/// <summary>
/// Looks up a data node by its name.
/// </summary>
internal interface IDataNodeProvider
{
	[AbstractMarker(true)]
	IDataNode GetNode(string name);
}
