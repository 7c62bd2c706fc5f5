namespace Allabex.Svod.DomainModels.EOD.SUR
{
    /// <summary>
    /// Content of the referral to sanitary and quarantine control (serialised into the answer).
    /// </summary>
    public class PutRPNSanitaryControlResultInputData
    {
        public string ChainMessageID { get; set; }

        public string IncidentID { get; set; }

        public string RPNSpecialistFullName { get; set; }

        public string SanitaryCheckResult { get; set; }

        public string SanitaryCheckResultDateTime { get; set; }
    }
}
