/*
 * Outcome of checking a saved attachment's hash. HashMatched, HashNotMatch and Mismatch are
 * aliases of Success and HashesNoMatch.
 */
namespace Allabex.SMEV.DomainObjects.Smev3
{
    [Serializable]
    public enum Smev3SaveAttachmentCheckResult
    {
        NoCheck = 0,

        Success = 1,

        HashesNoMatch = 2,

        UnknownHashType = 3,

        NoHashStoredData = 4,

        HashMatched = Success,

        HashNotMatch = HashesNoMatch,

        Mismatch = HashesNoMatch
    }
}
