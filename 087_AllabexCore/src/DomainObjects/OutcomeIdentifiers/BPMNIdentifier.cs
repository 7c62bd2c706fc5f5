using System;

namespace Allabex.Core.DomainObjects.OutcomeIdentifiers
{
    /// <summary>
    /// Names a route of the business processes (BPMN) opened in the route editor: the route object, the
    /// route's link (negative for a route not saved yet) and the mode a copied route is opened in.
    /// </summary>
    [Serializable]
    public class BPMNIdentifier : DocumentEditIdentifier
    {
        public BPMNIdentifier()
        {
        }

        public BPMNIdentifier(string objectCode, string link, string bpmnMode) : base(objectCode, link)
        {
            BPMNMode = bpmnMode;
        }

        /// <summary>
        /// Mode of the route editor; a copy of a route takes it as its edit mode.
        /// </summary>
        public string BPMNMode { get; set; }
    }
}
