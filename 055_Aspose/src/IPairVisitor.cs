/// <summary>
/// Visits pairs of objects and is told when visiting is complete.
/// </summary>
internal interface IPairVisitor
{
	void Visit(object first, object second);

	void Complete();
}
