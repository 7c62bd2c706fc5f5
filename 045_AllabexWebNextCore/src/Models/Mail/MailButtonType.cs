namespace Allabex.WebNext.Core.Models.Mail;

/// <summary>
/// (Внутренний перечислитель)
/// Типы кнопок письма
/// </summary>
public enum MailButtonType
{
    /// <summary>
    /// Протокол
    /// </summary>
    ShowProtocol,
    /// <summary>
    /// Не определено
    /// </summary>
    None
}
