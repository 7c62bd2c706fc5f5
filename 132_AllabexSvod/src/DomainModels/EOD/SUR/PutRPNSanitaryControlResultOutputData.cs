namespace Allabex.Svod.DomainModels.EOD.SUR
{
    /// <summary>
    /// What the exchange answers to a referral to sanitary control: the id of its message and the link of the record of the answer.
    /// </summary>
    public class PutRPNSanitaryControlResultOutputData
    {
        public string MessageID { get; set; }

        public int Link { get; set; }
    }
}
