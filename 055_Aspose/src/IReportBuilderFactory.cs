/// <summary>
/// Creates a report builder from a parser, template settings, writer and template context.
/// </summary>
internal interface IReportBuilderFactory
{
	[AbstractMarker(true)]
	IReportBuilder Create(IExpressionParser parser, ITemplateSettings settings, IReportWriter writer, TemplateContext context);
}
