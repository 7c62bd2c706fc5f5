/// <summary>
/// Maps two double arguments to a single double result.
/// </summary>
internal interface IBinaryFunction
{
	double Evaluate(double first, double second);
}
