/*
 * A SoftException whose message and recommendation fall back to localized defaults when
 * StringHelper.IsNullOrWhiteSpace reports the argument blank.
 */
using Allabex.Utilities;
using Allabex.Core.Exceptions;


namespace Allabex.WebNext.Core.Models.Error;

public class SessionExpiredException : SoftException
{
    private static readonly string DefaultMessage = LocalizableResources.SessionExpiredException_DefaultMessage_Сеанс_работы_был_завершён;
    private static readonly string DefaultRecommendation = 
        LocalizableResources.SessionExpiredException_DefaultRecommendation_Для_возобновления_повторите_вход + ".";

    /// <summary>
    /// Only the default recommendation gets a period appended; an explicit recommendation is passed
    /// on exactly as given.
    /// </summary>
    public SessionExpiredException(string message = null, string recommendation = null) 
        : base(
            StringHelper.IsNullOrWhiteSpace(message) ? DefaultMessage : message,
            StringHelper.IsNullOrWhiteSpace(recommendation) ? DefaultRecommendation : recommendation)
    {
    }
}
