using System;

namespace Allabex.Reports.DomainModels.QueryEdit.Helper
{
    /// <summary>
    /// Grouping of a print template, as the template manager passes it on.
    /// </summary>
    [Serializable]
    public class GroupSettings
    {
    }
}
