using System.Data;

namespace Allabex.Svod.Views.UI.Abstract
{
    /// <summary>
    /// Data of the view's load uni dict excel data request.
    /// </summary>
    public class LoadUniDictExcelDataEventArgs : EventArgs
    {
        public DataTable ExcelData { get; set; }

        public UniDictExcelLoadOptions Options { get; set; }
    }
}
