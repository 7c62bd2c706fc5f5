/// <summary>
/// Supplies the default run properties used for text formatting.
/// </summary>
internal interface IDefaultRunPropertiesSource
{
	[AbstractMarker(true)]
	RunProperties GetDefaultRunProperties();
}
