/*
 * Two request states: InProcessing is fixed at 0 and Send follows as 1.
 */
namespace Allabex.Smev.Sync.Service.Workers.Smev2
{
    public enum RequestStatus
    {
        InProcessing = 0,
        Send
    }
}
