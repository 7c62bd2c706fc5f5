/*
 * Describes one exported column. Unless set otherwise, its type is "C", width "100", visible "1"
 * and order 0, with an empty title and format.
 */
namespace Allabex.WebNext.Reports.Dto
{
    public class PrintColumn
    {
        public string Name { get; set; }
        public string Title { get; set; } = "";
        public string Type { get; set; } = "C";
        public string Format { get; set; } = "";
        public string Width { get; set; } = "100";
        public int Order { get; set; } = 0;
        public string Visible { get; set; } = "1";
    }
}
