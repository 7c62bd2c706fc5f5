using Allabex.Budget.DomainObjects;
using Allabex.Core.WebNext.Dto.Request;
using Newtonsoft.Json;

namespace Allabex.WebNext.Budget.Controllers.Dto
{
    /// <summary>
    /// Inherits objCode and changes. The range bounds arrive as strings, while the isolation level
    /// is an integer.
    /// </summary>
    public class LockedDaySaveRangeRequestDto : LockedDaySaveRequestDto
    {
        /// <summary>
        /// Начало периода
        /// </summary>
        public string dateBegin { get; set; }
        /// <summary>
        /// Конец периода
        /// </summary>
        public string dateEnd { get; set; }
        /// <summary>
        /// Уровень изоляции
        /// </summary>
        public int levels { get; set; }
    }
}
