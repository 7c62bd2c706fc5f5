using MKS.Spreadsheet;

namespace Allabex.SKCellConvert.Parsers
{
    /// <summary>
    /// Reads what a report book was made with: a feedback report (one the user fills in and sends back)
    /// carries the database it was made on and is recognised by that.
    /// </summary>
    public static class SqlParser
    {
        /// <summary>Custom properties of a feedback report: the server and database it was made on.</summary>
        public const string ServerParName = "FeedBackServer", DataBaseParName = "FeedBackDataBase";

        public static bool IsFeedBackReport(IWorkbook book) =>
            !string.IsNullOrEmpty(book.DocumentProperties.Custom[DataBaseParName]?.TextValue);

        /// <summary>
        /// The server and database a feedback report was made on; empty texts when it is none.
        /// </summary>
        public static (string Server, string DataBase) GetConnection(IWorkbook book) =>
            (book.DocumentProperties.Custom[ServerParName]?.TextValue ?? "", book.DocumentProperties.Custom[DataBaseParName]?.TextValue ?? "");
    }
}
