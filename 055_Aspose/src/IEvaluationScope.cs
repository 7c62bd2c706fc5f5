/*
 * Evaluation scope: variables in a non-generic IDictionary, a function registry and a
 * case-sensitivity flag.
 */
using System.Collections;

internal interface IEvaluationScope
{
	IDictionary GetVariables();

	IFunctionRegistry GetFunctions();

	bool IsCaseSensitive();
}
