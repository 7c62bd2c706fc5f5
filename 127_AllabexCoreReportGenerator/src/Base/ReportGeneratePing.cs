namespace Allabex.Core.ReportGenerator.Base
{
    /// <summary>
    /// Tells how far the build of a document has got: the percent done and what is being done.
    /// </summary>
    public delegate void ReportGeneratePing(int percent, string message);
}
