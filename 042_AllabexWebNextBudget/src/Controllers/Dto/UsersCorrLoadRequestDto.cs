namespace Allabex.WebNext.Budget.Controllers.Dto;

/// <summary>
/// Запрос состава таблиц доступных корреспондентов и счетов пользователя.
/// </summary>
public class UsersCorrLoadRequestDto
{
    /// <summary>
    /// Идентификатор пользователя.
    /// </summary>
    public int userId { get; set; }
    
    /// <summary>
    /// Имя пользователя.
    /// </summary>
    public string userName { get; set; }
}
