using Newtonsoft.Json;

namespace Allabex.WebNext.Budget.Controllers.Dto
{
    /// <summary>
    /// Запрос на получение календаря изоляции
    /// </summary>
    public class LockedDayGetCalendarRequestDto
    {
        /// <summary>
        /// The link is passed as text, not as an integer.
        /// </summary>
        public string link { get; set; }
        /// <summary>
        /// Номер месяца
        /// </summary>
        public int month { get; set; }
        /// <summary>
        /// Шаблон объекта бюджета
        /// </summary>
        public string objCode { get; set; }
    }
}
