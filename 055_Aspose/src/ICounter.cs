/// <summary>
/// Holds an integer count with a getter and a setter.
/// </summary>
internal interface ICounter
{
	int GetCount();

	void SetCount(int count);
}
