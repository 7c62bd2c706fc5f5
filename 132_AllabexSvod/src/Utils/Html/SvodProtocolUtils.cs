namespace Allabex.Svod.Utils.Html
{
    /// <summary>
    /// The pieces of the pages of the protocols the screens show.
    /// </summary>
    public static class SvodProtocolUtils
    {
        /// <summary>
        /// The styles of a protocol page of the kind <paramref name="protocolType"/>: the styles of the protocol pages
        /// (see <see cref="SvodHtmlProtocol.GetHeaderPart"/>); no part shows other styles for a kind.
        /// </summary>
        public static string GetCssBlock(SvodProtocolType protocolType)
        {
            return "<style>table { border-collapse: collapse; } th, td { border: 1px solid #999; padding: 2px 6px; } .error { color: red; }</style>";
        }
    }
}
