/*
 * Groups an integer LinkUp key with a count and a 64-bit size total.
 */
using Allabex.Core.Data;
using Allabex.SMEV.DomainObjects.Data;

namespace Allabex.SMEV.DomainObjects.Smev3
{
    public class Smev3AttachmentsSize
    {
        public int LinkUp { get; set; }
        public int Count { get; set; }
        public long Size { get; set; }
    }
}
