using System;
using Allabex.Core.Identifiers;

namespace Allabex.Core.DomainObjects.OutcomeIdentifiers
{
    /// <summary>
    /// Identifies the toolbar of an object's list or form.
    /// </summary>
    [Serializable]
    public class ToolbarIdentifier : IOutcomeIdentifier
    {
        public string ObjectCode { get; set; }

        /// <summary>
        /// Flags of the buttons to show.
        /// </summary>
        public int Visible { get; set; }

        /// <summary>
        /// The list works on a local dictionary, which adds its own buttons.
        /// </summary>
        public bool UseLocalDict { get; set; }
    }
}
