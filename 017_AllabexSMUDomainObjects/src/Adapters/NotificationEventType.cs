/*
 * Marks an incoming SMEV 3 request (0) or an incoming response (1).
 */
namespace Allabex.SMU.DomainObjects.Adapters
{
    public enum NotificationEventType
    {
        SMEV_3_IN_REQUEST = 0,
        SMEV_3_IN_RESPONSE = 1,
    }
}
