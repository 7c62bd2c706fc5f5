namespace Allabex.SMU.WS.SMEV3
{
    /// <summary>
    /// Версии протокола СМЭВ 3 (по пространству имён описания сервиса).
    /// </summary>
    public enum Smev3Version
    {
        Version311,
        Version312,
        Version313
    }
}
