using System;

namespace Allabex.WebNext.EOD.Types;

/// <summary>
/// Состояние задачи обмена для клиента: задача, окно обработки на клиенте, сообщение, процент
/// выполнения и результат.
/// </summary>
[Serializable]
public class EODTaskProgressState
{
    /// <summary>
    /// Идентификатор задачи на сервере.
    /// </summary>
    public Guid SessionID { get; set; }

    /// <summary>
    /// Идентификатор экземпляра окна обработки на клиенте.
    /// </summary>
    public string EODClientID { get; set; }

    public string Message { get; set; }

    /// <summary>
    /// Процент выполнения; -1, если неизвестен.
    /// </summary>
    public int ProgressPercentage { get; set; } = -1;

    public object Result { get; set; }
}
