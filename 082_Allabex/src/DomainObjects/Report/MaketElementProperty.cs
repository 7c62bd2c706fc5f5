using System;

namespace Allabex.Reports.DomainObjects.Report
{
    /// <summary>
    /// The properties the layout designer shows for an element of the layout, described to the client from their attributes
    /// (see 051's MaketUtils.BuildDescriptions); no part shows them.
    /// </summary>
    [Serializable]
    public class MaketElementProperty
    {
    }
}
