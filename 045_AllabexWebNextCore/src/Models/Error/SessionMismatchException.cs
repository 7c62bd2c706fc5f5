/*
 * A SoftException whose message and recommendation fall back to localized defaults when
 * StringHelper.IsNullOrWhiteSpace reports the argument blank.
 */
using Allabex.Utilities;
using Allabex.Core.Exceptions;

namespace Allabex.WebNext.Core.Models.Error;

public class SessionMismatchException : SoftException
{
    /// <summary>
    /// Both defaults come from the UserSessionMiddleWare resource strings and are used as they are,
    /// with nothing appended.
    /// </summary>
    private static readonly string DefaultMessage = LocalizableResources.UserSessionMiddleWare_Invoke_Сеанс_работы_был_завершён;
    private static readonly string DefaultRecommendation = LocalizableResources.UserSessionMiddleWare_Invoke_Для_продолжения_необходимо_обновить_страницу;

    public SessionMismatchException(string message = null, string recommendation = null) 
        : base(
            StringHelper.IsNullOrWhiteSpace(message) ? DefaultMessage : message, 
            StringHelper.IsNullOrWhiteSpace(recommendation) ? DefaultRecommendation : recommendation)
    {
    }
}
