/// <summary>
/// Boolean predicate evaluated on demand with no arguments.
/// </summary>
internal interface ICondition
{
	bool Evaluate();
}
