using System;
using System.Collections.Generic;

namespace Allabex.WCF.Common
{
    /// <summary>
    /// One error that carries several others, e.g. all the errors of a service's start.
    /// </summary>
    [Serializable]
    public class AgregateException : Exception
    {
        private readonly List<Exception> exceptions = new List<Exception>();

        public AgregateException(string message)
            : base(message)
        {
        }

        public List<Exception> Exceptions
        {
            get { return exceptions; }
        }
    }
}
