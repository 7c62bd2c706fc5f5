namespace Allabex.Core.DomainObjects.EOD
{
    /// <summary>
    /// Outcome of checking a document: passed or failed with an error.
    /// </summary>
    public enum VerifyStatus
    {
        Success = 0,

        Error = 1
    }
}
