/*
 * Holds one unprocessed SMEV 2 request in read-only fields: its data source, link ID, type code
 * and mapped status. ProcessingRequestsWorker creates these and groups them by Type.
 */
using Allabex.Core.Data;

namespace Allabex.Smev.Sync.Service.Workers.Smev2
{
    public class Request
    {
        public readonly DataSource DataSource;
        public readonly int Link;
        public readonly string Type;
        public readonly RequestStatus Status;

        public Request(DataSource dataSource, int link, string type, RequestStatus status)
        {
            DataSource = dataSource;
            Link = link;
            Type = type;
            Status = status;
        }
    }
}
