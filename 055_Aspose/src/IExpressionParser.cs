/*
 * Expression parser initialised with sources, value and name arrays and case sensitivity, which
 * then reads expressions or contexts from a character reader up to a terminator.
 */
using System.Collections;

internal interface IExpressionParser
{
	void Initialize(IEnumerable sources, object[] values, string[] names, bool caseSensitive);

	IParsedExpression ParseExpression(ICharReader reader, char terminator);

	IRenderContext ParseContext(ICharReader reader, char terminator);

	void Reset();

	IParsedExpression Optimize(IParsedExpression expression);

	IEvaluationScope GetScope();
}
