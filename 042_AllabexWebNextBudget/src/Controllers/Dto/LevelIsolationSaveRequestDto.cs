/*
 * Request body for saving isolation levels: a list of LockedDayChange entries, an object code
 * string and one integer level.
 */
using Allabex.Budget.DomainObjects;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Allabex.WebNext.Budget.Controllers.Dto
{
    /// <summary>
    /// Запрос на сохранение уровней изоляции
    /// </summary>
    public class LevelIsolationSaveRequestDto
    {
        public List<LockedDayChange> changes { get; set; }

        public string objCode { get; set; }
        public int level { get; set; }
    }
}
