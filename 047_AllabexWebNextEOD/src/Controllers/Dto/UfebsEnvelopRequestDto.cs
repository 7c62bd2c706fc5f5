using Allabex.EOD.Core.Models.Files.EodFileXmlUfebs;

namespace Allabex.WebNext.EOD.Controllers.Dto
{
    /// <summary>
    /// DTO для запроса получения конверта
    /// </summary>
    public class UfebsEnvelopRequestDto
    {
        /// <summary>
        /// Дата и время из тэга Указать Дату и время
        /// </summary>
        public BytesDateTimeDTO bytesAndData { get; set; }

        /// <summary>
        /// ЭЦП
        /// </summary>
        public string signature { get; set; }
    }
}
