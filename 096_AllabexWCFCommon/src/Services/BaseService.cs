namespace Allabex.WCF.Services
{
    /// <summary>
    /// Base of a WCF service class: whether the service's one-time start has run, and the message
    /// of an error thrown by a subscriber of one of its events.
    /// </summary>
    public abstract class BaseService
    {
        protected const string errEventHandlerStringFormat = "Ошибка в обработчике события '{0}'.";

        /// <summary>
        /// Set once the service's start (folders, sessions) has run in this process.
        /// </summary>
        protected static bool Initialized { get; set; }
    }
}
