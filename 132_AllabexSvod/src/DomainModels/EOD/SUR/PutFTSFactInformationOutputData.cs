namespace Allabex.Svod.DomainModels.EOD.SUR
{
    /// <summary>
    /// The answer to the customs (fact information) request: the links of the answer and of the request, its message id and content.
    /// </summary>
    public class PutFTSFactInformationOutputData
    {
        public int ResponseLink { get; set; }

        public int RequestLink { get; set; }

        public string MessageID { get; set; }

        public PutFTSFactInformationOutputDataInner TKMVContent { get; set; }
    }
}
