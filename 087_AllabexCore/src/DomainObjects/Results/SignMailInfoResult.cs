using System;
using Allabex.MailService.Common;

namespace Allabex.Core.DomainObjects.Results
{
    /// <summary>
    /// Result of the check of the signature of a mail message.
    /// </summary>
    [Serializable]
    public class SignMailInfoResult
    {
        public SignMailInfoResult()
        {
        }

        public SignMailInfoResult(SignMailInfo value)
        {
            Value = value;
        }

        public SignMailInfo Value { get; set; }
    }
}
