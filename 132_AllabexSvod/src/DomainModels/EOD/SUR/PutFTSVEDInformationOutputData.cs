namespace Allabex.Svod.DomainModels.EOD.SUR
{
    /// <summary>
    /// The answer to the customs (VED information) request: the links of the answer and of the request, its message id and content.
    /// </summary>
    public class PutFTSVEDInformationOutputData
    {
        public int ResponseLink { get; set; }

        public int RequestLink { get; set; }

        public string MessageID { get; set; }

        public PutFTSVEDInformationOutputDataInner TKMVContent { get; set; }
    }
}
