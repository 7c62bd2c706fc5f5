/// <summary>
/// Function registry that also builds expression nodes: call and member-access expressions by name,
/// and wrappers for negation, logical not and grouping.
/// </summary>
internal interface IFunctionRegistry
{
	void Register(IFunction function);

	void RegisterAll(IFunction[] functions);

	void Unregister(IFunction function);

	IParsedExpression CreateCall(IParsedExpression target, string name, IParsedExpression[] arguments);

	IParsedExpression CreateMemberAccess(IParsedExpression target, string name);

	IExpressionNode Negate(IExpressionNode node);

	IExpressionNode Not(IExpressionNode node);

	IExpressionNode Group(IExpressionNode node);
}
