using System;
using System.Collections.Generic;

namespace Allabex.WebNext.EOD.Controllers.Dto
{
    /// <summary>
    /// DTO для запроса вставки ЭЦП в файл УФЭБС 
    /// </summary>
    public class UfebSignInsertZkRequestDto
    {
        /// <summary>
        /// Подпись для каждого документа по отдельности или единая для всех
        /// </summary>
        public bool isEachSign { get; set; }

        /// <summary>
        /// Xml файла УФЭБС в котором будут подменены ЭЦП
        /// </summary>
        public string xml { get; set; }

        /// <summary>
        /// Подписи
        /// </summary>
        public List<string> signatures { get; set; }

        /// <summary>
        /// Дата и время для инструкции подписи
        /// </summary>
        public DateTime signDate { get; set; }
    }
}
