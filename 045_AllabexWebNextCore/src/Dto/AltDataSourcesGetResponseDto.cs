using System.Collections.Generic;
using Allabex.Core.DomainObjects.Nodes;

namespace Allabex.WebNext.Core.Dto
{
    /// <summary>
    /// The extra data sources as the navigator's folders, or the error of their list.
    /// </summary>
    public class AltDataSourcesGetResponseDto
    {
        public bool success { get; set; }

        public List<DataSourceNode> data { get; set; }

        public ErrorInfo message { get; set; }
    }
}
