using System.DirectoryServices;

namespace Allabex.UpdateService.Installers.Iis.Adsi
{
    public class IIsWebServer : DirectoryEntry
    {
        public IIsWebServer(string machineName, string siteID) :
                    base(string.Format("IIS://{0}/W3SVC/{1}", machineName, siteID))
        {

        }

        public IIsWebServer(string machineName, string userName,
            string password, AuthenticationTypes authType, int siteID) :
                base(string.Format("IIS://{0}/W3SVC/{1}", machineName, siteID),
                                    userName, password, authType)
        {

        }

        /// <summary>
        /// Compared against SchemaClassName to pick out sites among the W3SVC children.
        /// </summary>
        public const string ClassName = "IIsWebServer";
    }
}
