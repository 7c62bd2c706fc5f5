namespace Allabex.SMU.DomainObjects.Data.Smev
{
    #region using directives

    using System;

    using Allabex.SMU.Utils.Extensions;

    #endregion

    public enum AdapterOperationResult
    {
        /// <summary>
        /// Explicit values from zero; keep them when adding members.
        /// </summary>
        Accepted = 0,
        Error = 1,
        Reject = 2,
        Result = 3,

        // The names the SMEV sync service's workers give the same outcomes: a status or number read
        // (Success, Internal), a rejection (Fail), an empty queue (Empty).
        Success = Result,
        Internal = Result,
        Fail = Reject,
        Empty = Accepted
    }

    [Serializable]
    public enum CertificateSelectType
    {
        /// <summary>
        /// Numbering starts at 1, so 0 is not a defined member.
        /// </summary>
        AlwaysAsk = 1,
        RememberSelect = 2
    }
}
