using System.DirectoryServices;
using System.Linq;

namespace Allabex.UpdateService.Installers.Iis.Adsi
{
    /// <summary>
    /// One application pool of the IIS metabase (IIS://machine/W3SVC/AppPools/name).
    /// </summary>
    public class IIsApplicationPool : DirectoryEntry
    {
        public const string ClassName = "IIsApplicationPool";

        public IIsApplicationPool(string machineName, string appPoolName) :
            base(string.Format("IIS://{0}/W3SVC/AppPools/{1}", machineName, appPoolName))
        { }

        /// <summary>
        /// The metabase paths of the applications that run in the pool.
        /// </summary>
        public string[] EnumAppsInPool()
        {
            var apps = (object[])Invoke("EnumerateApplicationsInPool");
            return apps.Cast<string>().ToArray();
        }
    }
}
