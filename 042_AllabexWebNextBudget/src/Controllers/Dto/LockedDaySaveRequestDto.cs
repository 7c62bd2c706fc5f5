using Allabex.Budget.DomainObjects;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Allabex.WebNext.Budget.Controllers.Dto
{
    /// <summary>
    /// Request на сохранение данных блокировки документов по дате
    /// </summary>
    public class LockedDaySaveRequestDto
    {
        /// <summary>
        /// Шаблон объекта
        /// </summary>
        public string objCode { get; set; }

        /// <summary>
        /// Список изменений
        /// </summary>
        public List<LockedDayChange> changes { get; set; }

        /// <summary>
        /// Способ блокировки
        /// </summary>
        public string mode { get; set; }
    }
}
