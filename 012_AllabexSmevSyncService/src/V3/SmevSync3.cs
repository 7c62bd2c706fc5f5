/*
 * Process-wide counters of SMEV 3 responses and statuses awaiting retrieval.
 */
namespace Allabex.Smev.Sync.Service.V3
{
    public static class SmevSync3
    {
        public static long ResponsesInQueue = 0;
        public static long StatusesInQueue = 0;
    }
}
