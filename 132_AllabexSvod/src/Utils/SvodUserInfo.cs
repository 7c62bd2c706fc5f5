namespace Allabex.Svod.Utils
{
    /// <summary>
    /// The user of the application.
    /// </summary>
    public class SvodUserInfo
    {
        public int UserLink { get; set; }

        /// <summary>Code of the region of the user.</summary>
        public string RegionCode { get; set; }

        /// <summary>The user is an administrator.</summary>
        public bool IsAdministrator { get; set; }

        /// <summary>The user is a local administrator (of the users of his organisations).</summary>
        public bool IsLocalAdmin { get; set; }

        public string Login { get; set; }

        /// <summary>The user's own styles of the HTML protocols shown to him.</summary>
        public string HtmlCustomCss { get; set; }

        /// <summary>The user is an administrator of the updates.</summary>
        public bool IsAdminSp { get; set; }

        /// <summary>The folder the user's exports are written to (null: the system's temporary folder).</summary>
        public string ExportTempPath { get; set; }

        /// <summary>The path of the user's exports below that folder.</summary>
        public string ExportOutputRelativePath { get; set; }

        /// <summary>The data source the user connected to (the main one; the screens of the user's own settings open on it).</summary>
        public Allabex.Core.Data.DataSource OriginalDataSource { get; set; }
    }
}
