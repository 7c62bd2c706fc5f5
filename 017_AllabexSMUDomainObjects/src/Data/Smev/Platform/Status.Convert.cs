/*
 * Twelve message statuses numbered 0 to 11 in alphabetical order. An unset Status is ACCEPT.
 */
namespace Allabex.SMU.DomainObjects.Data.Smev.Platform
{
    /// <summary> Статус сообщения </summary>
    public enum Status
    {
        ACCEPT = 0,
        CANCEL = 1,
        FAILURE = 2,
        INVALID = 3,
        NOTIFY = 4,
        PACKET = 5,
        PING = 6,
        PROCESS = 7,
        REJECT = 8,
        REQUEST = 9,
        RESULT = 10,
        STATE = 11
    }
}
