namespace Allabex.Core.Views
{
    /// <summary>
    /// What a grid keeps between the steps of an export to Excel (<see cref="IConvertibleToExcel"/>): the
    /// number of its columns shown, and the place and former visibility of its check-box column, which
    /// is hidden while the grid is exported.
    /// </summary>
    public class GridState
    {
        public int ColumnsCount { get; set; }

        /// <summary>Place of the check-box column among the exported columns; -1 when it has none.</summary>
        public int CheckedColumnPosition { get; set; }

        public bool CheckedColumnHidden { get; set; }
    }
}
