/// <summary>
/// Supplies a name string.
/// </summary>
internal interface INameProvider
{
	string GetName();
}
