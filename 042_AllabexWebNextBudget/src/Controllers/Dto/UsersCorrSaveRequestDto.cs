using System.Collections.Generic;

namespace Allabex.WebNext.Budget.Controllers.Dto;

/// <summary>
/// Сохранение прав пользователя на указанные сущности
/// </summary>
public class UsersCorrSaveRequestDto
{
    
    /// <summary>
    ///  Идентификатор пользователя-заказчика
    /// </summary>
    public int userId { get; set; }

    /// <summary>
    /// Список корреспондентов, прав пользователя для которых нужно установить на запись
    /// </summary>
    public List<string> corrIns { get; set; }

    /// <summary>
    /// Список корреспондентов, прав пользователя для которых нужно установить на чтение
    /// </summary>
    public List<string> corrSel { get; set; }

    /// <summary>
    /// Список корреспондентов, прав пользователя для которых нужно установить на полный доступ
    /// </summary>
    public List<string> corrAdm { get; set; }

    /// <summary>
    /// Список счетов корреспондента, прав пользователя для которых нужно установить на запись
    /// </summary>
    public List<string> accIns { get; set; }

    /// <summary>
    /// Список счетов корреспондента, прав пользователя для которых нужно установить на чтение
    /// </summary>
    public List<string> accSel { get; set; }

    /// <summary>
    /// Список счетов корреспондента, прав пользователя для которых нужно установить на собственность
    /// </summary>
    public List<string> accAdm { get; set; }
}
