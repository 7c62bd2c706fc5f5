/*
 * Plain field bag for configuring a primary document server, including remote credentials and a
 * path.
 */
namespace Allabex.WebNext.DbAdmin.Models
{
    public class CreatePrimaryDocumentServerConfig
    {
        public int mode;
        public string serverName;
        public string primaryDocumentServerName;
        public string remoteUsername;
        public string remotePassword;
        public string primaryDocumentServerPath;
    }
}
