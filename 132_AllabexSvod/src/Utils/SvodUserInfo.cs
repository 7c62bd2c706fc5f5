namespace Allabex.Svod.Utils
{
    /// <summary>
    /// The user of the application.
    /// </summary>
    public class SvodUserInfo
    {
        public int UserLink { get; set; }

        public string Login { get; set; }

        /// <summary>The user's own styles of the HTML protocols shown to him.</summary>
        public string HtmlCustomCss { get; set; }
    }
}
