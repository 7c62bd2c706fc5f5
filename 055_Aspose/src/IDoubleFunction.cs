/// <summary>
/// Maps one double argument to a double result.
/// </summary>
internal interface IDoubleFunction
{
	double Evaluate(double value);
}
