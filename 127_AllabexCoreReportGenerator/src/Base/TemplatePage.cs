namespace Allabex.Core.ReportGenerator.Base
{
    /// <summary>
    /// A page of a template: its groups of rows in order (the rows before the data band, the band,
    /// the rows after it).
    /// </summary>
    public class TemplatePage
    {
        public List<TemplateGroup> Groups { get; } = new List<TemplateGroup>();
    }
}
