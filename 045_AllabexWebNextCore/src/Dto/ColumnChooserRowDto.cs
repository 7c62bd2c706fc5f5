namespace Allabex.WebNext.Core.Dto
{
    /// <summary>
    /// A column the client grid's column chooser offers: its data index, its shown text and its order.
    /// </summary>
    public class ColumnChooserRowDto
    {
        public string dataIndex { get; set; }

        public string text { get; set; }

        public int order { get; set; }
    }
}
