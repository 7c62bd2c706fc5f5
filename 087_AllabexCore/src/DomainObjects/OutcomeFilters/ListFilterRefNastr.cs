using System;

namespace Allabex.Core.DomainObjects.OutcomeFilters
{
    /// <summary>
    /// What a list filtered by a field's reference settings restricts (one bit each): the kinds of correspondents
    /// and accounts, the selection operations and the kinds of sums its records may have.
    /// </summary>
    [Flags]
    public enum ListFilterRefNastr
    {
        None = 0,
        UseCorrTypeSender = 1,
        UseCorrTypeSenderAccount = 2,
        UseTypeCorr = 4,
        UseTypeAcc = 8,
        UseOtborOper = 16,
        UseTypeAccUchr = 32,
        UseTypeCorrPost = 64,
        UseTypeCorrUchr = 128,
        UseTypeCorrGzBuy = 256,
        UseTypeCorrGzOrg = 512,
        UseTypeCorrGzCoor = 1024,
        UseTypeCorrGzRecev = 2048,
        UseTypeCorrDict = 4096,
        UseSpsr = 8192,
        UseDirSpsr = 16384
    }
}
