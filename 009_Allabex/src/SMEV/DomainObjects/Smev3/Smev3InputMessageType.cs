/*
 * Incoming message kinds 3 and 4, with Request and Response as aliases of them.
 */
namespace Allabex.SMEV.DomainObjects.Smev3
{
    [Serializable]
    public enum Smev3InputMessageType
    {
        InputRequest = 3,

        InputResponse = 4,

        Request = InputRequest,

        Response = InputResponse
    }
}
