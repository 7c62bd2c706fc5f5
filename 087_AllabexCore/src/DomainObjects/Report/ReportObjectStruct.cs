using System;

namespace Allabex.Core.DomainObjects.Report
{
    /// <summary>
    /// The structure of a report whose layout is designed (what a layout is made of); the callers read only
    /// whether an outcome has one.
    /// </summary>
    [Serializable]
    public class ReportObjectStruct
    {
    }
}
