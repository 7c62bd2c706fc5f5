using Allabex.Budget.DomainObjects.OutcomeIdentifiers;
using Newtonsoft.Json;

namespace Allabex.WebNext.Budget.Controllers.Dto
{
    /// <summary>
    /// Запрос на получение данных для изоляции
    /// </summary>
    public class LevelIsolationSettingsIdentifierRequestDto
    {
        /// <summary>
        /// Идентификатор
        /// </summary>
        public LevelIsolationSettingsIdentifier identifier { get; set; }
    }
}
