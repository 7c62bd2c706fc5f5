using System.Collections.Generic;

namespace Allabex.WebNext.Core.Dto
{
    /// <summary>
    /// The navigator's tree of an extra data source, or why the source is not connected.
    /// </summary>
    public class AltDataSourcesNavigatorResponseDto
    {
        public bool success { get; set; }

        public List<TreeNavigation.WebAccessNode> data { get; set; }

        public ErrorInfo message { get; set; }
    }
}
