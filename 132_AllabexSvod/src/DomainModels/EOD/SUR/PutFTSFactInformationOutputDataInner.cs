namespace Allabex.Svod.DomainModels.EOD.SUR
{
    /// <summary>
    /// Content of the answer to the customs (fact information) request (serialised into the answer).
    /// </summary>
    public class PutFTSFactInformationOutputDataInner
    {
        public string ChainMessageID { get; set; }

        public string PreliminaryResultID { get; set; }

        public string PreliminaryResult { get; set; }
    }
}
