using System;
using System.Collections.Generic;
using Allabex.Core.Data;

namespace Allabex.Core.DomainObjects
{
    /// <summary>
    /// The extra data sources of a database.
    /// </summary>
    [Serializable]
    public class DataSourcesOutcome
    {
        public List<DataSource> DataSources { get; set; } = new List<DataSource>();
    }
}
