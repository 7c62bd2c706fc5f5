/*
 * Processing states of an SMEV 3 message, numbered explicitly from 1, so no member equals the
 * default value 0.
 */
namespace Allabex.SMEV.DomainObjects.Smev3
{
    [Serializable]
    public enum Smev3State
    {
        Nothing = 1,

        ToProcessing = 2,

        InProcessing = 3,

        ProcessingCompleted = 4,

        Error = 5,

        NotSend = 6,

        Sent = 7,

        ErrorPolling = 8,

        ResponseRejected = 9,

        SentWithInternalError = 10
    }
}
