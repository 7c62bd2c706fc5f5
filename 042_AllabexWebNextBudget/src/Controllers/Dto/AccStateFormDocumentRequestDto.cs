using Allabex.Core.WebNext.Dto.Request;
using Newtonsoft.Json;

namespace Allabex.WebNext.Budget.Controllers.Dto
{
    /// <summary>
    /// идентификатор для создания/сохрания документов ввода остатка
    /// </summary>
    public class AccStateFormDocumentRequestDto : DocumentSaveIdentifierRequestDto
    {
        /// <summary>
        /// Шаблон объекта бюджета.
        /// </summary>
        public string objCodeForm { get; set; }
    }
}
