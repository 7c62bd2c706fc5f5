using System.DirectoryServices;

namespace Allabex.UpdateService.Installers.Iis.Adsi
{
    /// <summary>
    /// One virtual directory (application) of an IIS web site
    /// (IIS://machine/W3SVC/siteID/ROOT/appName).
    /// </summary>
    public class IIsWebVirtualDir : DirectoryEntry
    {
        public const string ClassName = "IIsWebVirtualDir";

        public IIsWebVirtualDir(string machineName, string siteID, string appName) :
            base(string.Format("IIS://{0}/W3SVC/{1}/ROOT/{2}", machineName, siteID, appName))
        { }
    }
}
