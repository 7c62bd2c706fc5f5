using System;

namespace Allabex.Budget.DomainObjects
{
    /// <summary>
    /// Settings of the documents monitor: the documents it watches and whether new documents are shown
    /// in a modal window (otherwise in the notification area).
    /// </summary>
    [Serializable]
    public class DocumentsMonitorTaskSettings
    {
        public string Documents { get; set; }

        public bool ShowNewDocumentsInModalWindow { get; set; }
    }
}
