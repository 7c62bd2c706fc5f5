using System;

namespace Allabex.Reports.DomainObjects.Report
{
    /// <summary>
    /// The properties the layout designer shows for the settings list (layout mode 1), described to the client from their attributes
    /// (see 051's MaketUtils.BuildDescriptions); no part shows them.
    /// </summary>
    [Serializable]
    public class MaketListProperty
    {
    }
}
