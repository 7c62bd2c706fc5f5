/*
 * Two request status values: InProcessing and Send.
 */
namespace Allabex.Smev.Sync.Service.V2
{
	public enum RequestStatus
	{
		InProcessing,
		Send
	}
}
