/*
 * Signals that a request's fields fail the primary format and logic check; Message falls back to a
 * fixed Russian text of that meaning when the supplied message is empty.
 */
using System;

namespace Allabex.SMU.DomainObjects.Data.Smev.Platform.Exception
{
    [Serializable]
    public class RequestStructureException : System.Exception
    {
        public RequestStructureException() : base("") { }

        public RequestStructureException(string message) : base(message) { }

        /// <summary>
        /// Wrapping an inner exception with an empty message still yields the default text, while
        /// InnerException keeps the cause.
        /// </summary>
        public RequestStructureException(System.Exception e) : base("", e) { }

        public RequestStructureException(string message, System.Exception e) : base(message, e) { }

        public override string Message
        {
            get
            {
                return !String.IsNullOrEmpty(base.Message) ? base.Message : "Реквизитный состав запроса не проходит первичный форматно-логический контроль.";
            }
        }
    }
}
