using System;

namespace Allabex.ApplicationUpdate.Mono
{
  /// <summary>
  /// Результат подключения к серверу/БД.
  /// </summary>
  [Serializable]
  public class ConnectResult
  {
    public ConnectResult()
    {}

    /// <summary>
    /// Код результата.
    /// </summary>
    public ConnectResultCode Code { get; set; }

    /// <summary>
    /// Информация об ошибке.
    /// </summary>
    public Exception Error { get; set; }

    public override string ToString()
    {
      // Shows only the code; Error is not included.
      return string.Format("{0}", Code);
    }
  }
}
