using System;

namespace Allabex.Reports.DomainObjects.Report
{
    /// <summary>
    /// The properties the layout designer shows for an item of a calculated column, described to the client from their attributes
    /// (see 051's MaketUtils.BuildDescriptions); no part shows them.
    /// </summary>
    [Serializable]
    public class BaseCalcColumnItemProperty
    {
    }
}
