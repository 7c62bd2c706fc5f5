using System.Data;

namespace Allabex.Svod.DomainObjects.Utils
{
    /// <summary>
    /// Row helpers for the tables of a model's outcome.
    /// </summary>
    public static class OutcomeUtils
    {
        /// <summary>
        /// Sets the cell <paramref name="columnName"/> of <paramref name="row"/> to <paramref name="value"/>.
        /// </summary>
        public static void ModifyCell(DataRow row, string columnName, object value)
        {
            row[columnName] = value;
        }
    }
}
