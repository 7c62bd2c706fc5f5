namespace Allabex.Core.ReportGenerator.Base
{
    /// <summary>
    /// A group of rows of a template page: the rows printed once (before or after the data band), or,
    /// for the data band, the rows printed for every row of the data.
    /// </summary>
    public class TemplateGroup
    {
        public List<TemplateRow> HeaderRows { get; } = new List<TemplateRow>();

        /// <summary>
        /// Whether the group is the data band, between the lines "[data]" and "[/data]".
        /// </summary>
        public bool IsDataBand { get; set; }
    }
}
