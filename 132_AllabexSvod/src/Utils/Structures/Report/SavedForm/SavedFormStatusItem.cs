using System.Data;

namespace Allabex.Svod.Utils.Structures.Report.SavedForm
{
    /// <summary>
    /// A status a report may be moved to (a row of the statuses' dictionary), read by its column names (e.g. "LINK").
    /// </summary>
    public class SavedFormStatusItem
    {
        private readonly DataRow m_row;

        public SavedFormStatusItem(DataRow row)
        {
            m_row = row;
        }

        public object Get(string columnName)
        {
            return m_row[columnName];
        }
    }
}
