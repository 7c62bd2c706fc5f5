namespace Allabex.Svod.DomainModels.EOD.SUR
{
    /// <summary>
    /// Content of the answer to the customs (VED information) request (serialised into the answer).
    /// </summary>
    public class PutFTSVEDInformationOutputDataInner
    {
        public string ChainMessageID { get; set; }

        public string PreliminaryResult { get; set; }

        public string PreliminaryResultID { get; set; }
    }
}
