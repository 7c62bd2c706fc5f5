using System.DirectoryServices;

namespace Allabex.UpdateService.Installers.Iis.Adsi
{
    //http://msdn.microsoft.com/en-us/library/ms689044(v=vs.90).aspx
    //http://msdn.microsoft.com/en-us/library/ms677761(v=vs.90).aspx
    public class IIsRoot : DirectoryEntry
    {
        /// <summary>
        /// Points at the ROOT virtual directory of a site, whose children are its web applications.
        /// </summary>
        public IIsRoot(string machineName, string siteID) :
                    base(string.Format("IIS://{0}/W3SVC/{1}/ROOT", machineName, siteID))
        {

        }

        public IIsRoot(string machineName, string userName,
            string password, AuthenticationTypes authType, string siteID) :
                base(string.Format("IIS://{0}/W3SVC/{1}/ROOT", machineName, siteID),
                                    userName, password, authType)
        {

        }

        /// <summary>
        /// The root's schema class is IIsWebVirtualDir, not a class of its own.
        /// </summary>
        public const string ClassName = "IIsWebVirtualDir"; //IIsWebVirtualDir

    }
}
