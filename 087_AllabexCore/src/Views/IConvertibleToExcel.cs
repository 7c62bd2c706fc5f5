namespace Allabex.Core.Views
{
    /// <summary>
    /// A view whose grid can be exported to an Excel file: prepared, written to the path, then put back.
    /// </summary>
    public interface IConvertibleToExcel
    {
        GridState BeforeConvertToExcel();

        void ConvertToExcel(GridState state, string path);

        void AfterConvertToExcel(GridState state);
    }
}
