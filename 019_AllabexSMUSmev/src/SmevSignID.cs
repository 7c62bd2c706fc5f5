namespace Allabex.SMU.Smev
{
  /// <summary>
  /// Класс с идентификаторами подписей СМЭВ.
  /// </summary>
  public static class SmevSignID
  {
    /// <summary>
    /// Личная подпись.
    /// </summary>
    public const string PERSONAL_SIGNATURE = "PERSONAL_SIGNATURE";

    /// <summary>
    /// Подпись потребителя.
    /// </summary>
    public const string SIGNED_BY_CONSUMER = "SIGNED_BY_CONSUMER";

    /// <summary>
    /// Электронная подпись лица, уполномоченного на обращение в СМЭВ.
    /// </summary>
    public const string SIGNED_BY_CALLER = "SIGNED_BY_CALLER";

    /// <summary>
    /// Подпись поставщика.
    /// </summary>
    public const string SIGNED_BY_PROVIDER = "SIGNED_BY_PROVIDER";

    /// <summary>
    /// Электронная подпись СМЭВ.
    /// </summary>
    public const string SIGNED_BY_SMEV = "SIGNED_BY_SMEV";
  }
}
