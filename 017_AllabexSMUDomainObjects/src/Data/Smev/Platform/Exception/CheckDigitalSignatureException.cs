/*
 * Signals that an electronic digital signature could not be verified; Message returns a fixed
 * Russian default text when the supplied message is null or empty.
 */
using System;

namespace Allabex.SMU.DomainObjects.Data.Smev.Platform.Exception
{
    public class CheckDigitalSignatureException : System.Exception
    {
        /// <summary>
        /// Passes "" rather than no message, because Exception.Message substitutes generated text
        /// for a null message and the fallback in Message would then never apply.
        /// </summary>
        public CheckDigitalSignatureException() : base("") { }

        public CheckDigitalSignatureException(string message) : base(message) { }

        public CheckDigitalSignatureException(System.Exception e) : base("", e) { }

        public CheckDigitalSignatureException(string message, System.Exception e) : base(message, e) { }

        public override string Message
        {
            get
            {
                return !String.IsNullOrEmpty(base.Message) ? base.Message : "Невозможно проверить ЭЦП.";
            }
        }
    }
}
