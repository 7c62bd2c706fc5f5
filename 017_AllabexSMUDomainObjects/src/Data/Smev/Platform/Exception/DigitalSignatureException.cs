/*
 * Signals that a digital signature is not among the trusted signatures, defaulting Message to a
 * fixed Russian text saying so when no message was supplied.
 */
using System;

namespace Allabex.SMU.DomainObjects.Data.Smev.Platform.Exception
{
    public class DigitalSignatureException : System.Exception
    {
        public DigitalSignatureException() : base("") { }

        public DigitalSignatureException(string message) : base(message) { }

        public override string Message
        {
            get
            {
                return !String.IsNullOrEmpty(base.Message) ? base.Message : "ЭЦП не значится в списке доверенных подписей.";
            }
        }
    }
}
