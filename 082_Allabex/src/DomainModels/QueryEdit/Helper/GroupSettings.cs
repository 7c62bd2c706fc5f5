using System;

namespace Allabex.Reports.DomainModels.QueryEdit.Helper
{
    /// <summary>
    /// Grouping of a print template, as the template manager passes it on.
    /// </summary>
    [Serializable]
    public class GroupSettings
    {
        /// <summary>The field the template groups by.</summary>
        public string FieldCode { get; set; }

        public bool BeginOnNewSheet { get; set; }

        public bool BeginOnNewPage { get; set; }

        /// <summary>The symbol the group's rows are marked with.</summary>
        public string GroupSymbol { get; set; }

        /// <summary>Whether the group's header runs through its rows.</summary>
        public bool ThroughLine { get; set; }

        /// <summary>Whether the group's header is frozen.</summary>
        public bool FixingRegion { get; set; }
    }
}
