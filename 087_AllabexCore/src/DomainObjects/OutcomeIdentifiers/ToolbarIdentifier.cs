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

        /// <summary>
        /// Code of the document form the toolbar belongs to; null: the object's own.
        /// </summary>
        public string DocCode { get; set; }

        /// <summary>
        /// Link of the list's variant (the node of a tree list) the toolbar is shown for; 0: none.
        /// </summary>
        public int LinkVar { get; set; }

        /// <summary>
        /// Flags of the buttons to show in the list's second (bottom) toolbar.
        /// </summary>
        public int BVisible { get; set; }
    }
}
