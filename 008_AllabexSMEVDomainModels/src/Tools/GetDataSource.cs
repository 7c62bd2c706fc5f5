using Allabex.Core.Data;

namespace Allabex.SMEV.DomainModels.Tools
{
	/// <summary>
	/// Result of a lookup: DataSource is set only on success; on failure ErrorMessage holds the
	/// text built by the finder.
	/// </summary>
	public class GetDataSource
	{
        /// <summary>
        /// Источник данных
        /// </summary>
	    public DataSource DataSource { get; set; }

        /// <summary>
        /// Тип ошибки при получении источника данных
        /// </summary>
        /// <remarks>Значение None означает, что источник данных был получен без ошибок.</remarks>
	    public GetDataSourceError Error { get; set; }

        /// <summary>
        /// Сообщение об ошибке
        /// </summary>
        /// <remarks>Присутствует только в следучае, если Error != None</remarks>
		public string ErrorMessage { get; set; }

        /// <summary>
        /// Признак успешного получения источника данных
        /// </summary>
        public bool Success => Error == GetDataSourceError.None;
	}
}
