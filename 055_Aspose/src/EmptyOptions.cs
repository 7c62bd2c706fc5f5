/// <summary>
/// Carries no state; its only constructor is public, takes no arguments and does nothing.
/// </summary>
internal sealed class EmptyOptions
{
	public EmptyOptions()
	{
	}
}
