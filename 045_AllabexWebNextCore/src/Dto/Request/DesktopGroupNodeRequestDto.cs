using System.Collections.Generic;
using Allabex.Core.DomainObjects.Desktop;

namespace Allabex.WebNext.Core.Dto.Request
{
    /// <summary>
    /// The documents put on a desktop, to be named.
    /// </summary>
    public class DesktopGroupNodeRequestDto
    {
        public List<DesktopGroupNode> nodes { get; set; }
    }
}
