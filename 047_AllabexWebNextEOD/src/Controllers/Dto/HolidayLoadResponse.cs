using Allabex.Core.DomainObjects;
using System.Collections.Generic;

namespace Allabex.WebNext.EOD.Controllers.Dto
{
    /// <summary>
	/// DTO для ответа метода загузки праздничных дней.
    /// </summary>
    public class HolidayLoadResponse
    {
        /// <summary>
        /// Список ссылок на открытие обоработанных файлов.
        /// </summary>
        public List<string> links { get; set; }

        /// <summary>
        /// Результат загрузки дней.
        /// </summary>
        public HtmlResult htmlResult { get; set; }
    }
}
