namespace Allabex.Svod.DomainModels.EOD.SUR
{
    /// <summary>
    /// The message of the updated preliminary decision: its message id and content.
    /// </summary>
    public class PutRPNPreliminaryDecisionInputObject
    {
        public string MessageID { get; set; }

        public PutRPNPreliminaryDecisionInputData TKMVContent { get; set; }
    }
}
