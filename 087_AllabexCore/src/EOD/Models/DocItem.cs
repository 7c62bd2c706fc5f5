namespace Allabex.Core.EOD.Models
{
    /// <summary>
    /// A column of a table of a document.
    /// </summary>
    public class DocItem
    {
        public DocItem(string tableName, string columnName)
        {
            TableName = tableName;
            ColumnName = columnName;
        }

        public string TableName { get; private set; }

        public string ColumnName { get; private set; }
    }
}
