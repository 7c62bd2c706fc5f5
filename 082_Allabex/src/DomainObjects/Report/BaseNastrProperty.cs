using System;

namespace Allabex.Reports.DomainObjects.Report
{
    /// <summary>
    /// The properties the layout designer shows for a setting, described to the client from their attributes
    /// (see 051's MaketUtils.BuildDescriptions); no part shows them.
    /// </summary>
    [Serializable]
    public class BaseNastrProperty
    {
    }
}
