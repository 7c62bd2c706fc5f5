namespace Allabex.Svod.DomainModels.EOD.SUR
{
    /// <summary>
    /// Content of the updated preliminary decision on preliminary information sent to the interagency exchange (serialised into the answer).
    /// </summary>
    public class PutRPNPreliminaryDecisionInputData
    {
        public string ChainMessageID { get; set; }

        public string PreliminaryInformationID { get; set; }

        public string PreliminaryResult { get; set; }

        public string PreliminaryResultID { get; set; }
    }
}
