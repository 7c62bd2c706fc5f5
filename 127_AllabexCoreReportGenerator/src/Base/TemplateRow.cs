namespace Allabex.Core.ReportGenerator.Base
{
    /// <summary>
    /// A row of a template: a line of its text, its cells separated by tabs, by column number.
    /// </summary>
    public class TemplateRow
    {
        public SortedDictionary<int, Cell> Cells { get; } = new SortedDictionary<int, Cell>();

        public static TemplateRow Parse(string line)
        {
            var row = new TemplateRow();
            var texts = line.Split('\t');
            for (var i = 0; i < texts.Length; i++)
                row.Cells.Add(i, new Cell { Text = texts[i] });
            return row;
        }
    }
}
