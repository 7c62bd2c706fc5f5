namespace Allabex.Core.ReportGenerator.Base
{
    /// <summary>
    /// A print template read from its text: pages separated by form feeds, each a list of groups of
    /// rows (lines). The lines "[data]" and "[/data]" enclose the data band, printed for every row of
    /// the data; the rows before the band make group 0, the band group 1, the rows after it group 2.
    /// A row's cells are separated by tabs; {name} marks in them stand for values, {F(a,b)} for a
    /// function of values.
    /// </summary>
    public class TemplateClass
    {
        public const string DataBandBegin = "[data]";
        public const string DataBandEnd = "[/data]";

        public List<TemplatePage> Pages { get; } = new List<TemplatePage>();

        public static TemplateClass Parse(string text)
        {
            var template = new TemplateClass();
            foreach (var pageText in text.Replace("\r\n", "\n").Split('\f'))
            {
                var page = new TemplatePage();
                var group = new TemplateGroup();
                page.Groups.Add(group);
                foreach (var line in pageText.Split('\n'))
                {
                    var trimmed = line.Trim();
                    if (trimmed == DataBandBegin || trimmed == DataBandEnd)
                    {
                        group = new TemplateGroup { IsDataBand = trimmed == DataBandBegin };
                        page.Groups.Add(group);
                        continue;
                    }
                    group.HeaderRows.Add(TemplateRow.Parse(line));
                }
                template.Pages.Add(page);
            }
            return template;
        }
    }
}
