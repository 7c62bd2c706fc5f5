using Allabex.Budget.DomainObjects.OutcomeIdentifiers;
using Newtonsoft.Json;

namespace Allabex.WebNext.Budget.Controllers.Dto
{
    /// <summary>
    /// Запрос на получение схемы расщепления
    /// </summary>
    public class DispenseLoadSplitSchemaRequestDto
    {
        /// <summary>
        /// Идентификатор схемы расщепления
        /// </summary>
        [JsonProperty("identifier")]
        public DispenseEditSchemaIdentifier Identifier { get; set; }
    }
}
