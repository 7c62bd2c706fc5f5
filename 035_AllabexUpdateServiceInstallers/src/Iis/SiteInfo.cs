namespace Allabex.UpdateService.Installers.Iis
{
    /// <summary>
    /// An IIS web site: its numeric id in the metabase and its display name (ServerComment).
    /// </summary>
    public class SiteInfo
    {
        public string SiteID { get; set; }

        public string Comment { get; set; }

        public override string ToString()
        {
            return Comment;
        }
    }
}
