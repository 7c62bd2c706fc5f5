/*
 * Host for math node filters: filters are added with or without a condition, removed, and run by
 * Process with or without a condition, alongside access to the current condition, context and
 * layout.
 */
using Aspose.Words;
using Aspose.Words.Drawing.Charts;
using Aspose.Words.Markup;

internal interface IMathFilterHost
{
	void AddFilter(MathNodeFilterBase filter);

	void AddFilter(MathNodeFilterBase filter, ICondition condition);

	void RemoveFilter();

	ICondition GetCondition();

	[AbstractMarker(true)]
	void Process();

	[AbstractMarker(true)]
	void Process(ICondition condition);

	MathContext GetContext();

	MathLayout GetLayout();
}
