namespace Allabex.WebNext.EOD.Controllers.Dto
{
    /// <summary>
    /// DTO для запроса получения дат и времен для получения ЭЦП для УФЭБС
    /// </summary>
    public class UfebSignGetDataRequestDto
    {
        /// <summary>
        /// ЭЦП для каждого документа по отдельности или единая для всех
        /// </summary>
        public bool isEachSign { get; set; }

        /// <summary>
        /// Xml файла УФЭБС
        /// </summary>
        public string xml { get; set; }

        /// <summary>
        /// Серийный номер Ключа электронной подписи
        /// </summary>
        public string serialZk { get; set; }
    }
}
