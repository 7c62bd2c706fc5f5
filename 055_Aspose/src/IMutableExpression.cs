/// <summary>
/// Parsed expression node whose value can be set and reset, exposing its text.
/// </summary>
internal interface IMutableExpression : IExpressionNode, IParsedExpression
{
	void SetValue(object value);

	void Reset();

	string GetText();
}
