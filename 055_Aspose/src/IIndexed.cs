/// <summary>
/// Carries an integer index that can be read and reassigned.
/// </summary>
internal interface IIndexed
{
	int GetIndex();

	void SetIndex(int index);
}
