/// <summary>
/// Reads one object using state carried by the shared read context.
/// </summary>
internal interface IObjectReader
{
	object Read(ReadContext context);
}
