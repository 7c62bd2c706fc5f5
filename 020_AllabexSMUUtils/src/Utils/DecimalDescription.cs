namespace Allabex.SMU.Utils.Utils
{
    /// <summary>
    /// Описание поля с числовым типом данных <see cref="System.Decimal"/>.
    /// </summary>
    public class DecimalDescription
    {
        /// <summary>
        /// All four values are kept as strings, so digit counts must be parsed by the caller.
        /// </summary>
        public string TableName { get; set; }
        public string ColumnName { get; set; }
        public string TotalDigits { get; set; }
        public string FractionDigits { get; set; }

    }
}
