namespace Allabex.Svod.DomainModels.EOD.SUR
{
    /// <summary>
    /// The message of the referral to sanitary and quarantine control: its message id and content.
    /// </summary>
    public class PutRPNSanitaryControlResultInputObject
    {
        public string MessageID { get; set; }

        public PutRPNSanitaryControlResultInputData TKMVContent { get; set; }
    }
}
