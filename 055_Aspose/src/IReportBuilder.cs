/// <summary>
/// Builds a report by writing through the given IReportWriter.
/// </summary>
internal interface IReportBuilder
{
	[AbstractMarker(true)]
	void Build(IReportWriter writer);
}
