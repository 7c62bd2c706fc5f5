namespace Allabex.Svod.Utils
{
    /// <summary>
    /// The settings of the sending of reports to the EAIS (the finance ministry's information system):
    /// whether signed reports are sent by themselves and where to.
    /// </summary>
    public class EAISSettings
    {
        /// <summary>Whether reports are sent to the EAIS by themselves once signed.</summary>
        public bool AutoExportToEAIS { get; set; }

        /// <summary>The address reports are sent to.</summary>
        public string EAISUrl { get; set; }
    }
}
