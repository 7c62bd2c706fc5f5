/// <summary>
/// Maps three double arguments to a double result.
/// </summary>
internal interface ITernaryFunction
{
	double Evaluate(double first, double second, double third);
}
