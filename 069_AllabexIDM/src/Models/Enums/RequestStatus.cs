namespace Allabex.IDM.Models.Enums
{
    /// <summary>
    /// Outcome of processing an event of the IDM pool, as stored in the pool.
    /// </summary>
    public enum RequestStatus
    {
        none,  // Неопределён
        success = 200,  // Запрос успешно выполнен
        canceled = 201,  // Запрос отменён
        skip = 202,  // Запрос пропущен
        error_fatal = 501,  // Неизвестная внутренняя ошибка при выполнении запроса
        error_sid = 502,  // Ошибка авторизации на сервисе идентификации
        error = 503,  // Ошибка в данных запроса
        error_notify = 504    // Ошибка при отправке уведомления пользователю
    }
}
