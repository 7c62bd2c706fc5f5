namespace Allabex.Svod.DomainModels.EOD.SUR
{
    /// <summary>
    /// What the exchange answers to a preliminary decision: the id of its message and the link of the record of the answer.
    /// </summary>
    public class PutRPNPreliminaryDecisionOutputData
    {
        public string MessageID { get; set; }

        public int Link { get; set; }
    }
}
