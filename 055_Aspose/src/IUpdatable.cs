/// <summary>
/// Exposes a parameterless Update call.
/// </summary>
internal interface IUpdatable
{
	void Update();
}
