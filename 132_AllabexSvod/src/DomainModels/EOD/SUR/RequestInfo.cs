namespace Allabex.Svod.DomainModels.EOD.SUR
{
    /// <summary>
    /// A message sent to the interagency exchange: its text, the text in Base64, the function it calls, the id of the message answered and the new message's id.
    /// </summary>
    public class RequestInfo
    {
        public string DecryptedXml { get; set; }

        public string Base64Xml { get; set; }

        public string FunctionName { get; set; }

        public string MessageID { get; set; }

        public string NewID { get; set; }
    }
}
