using System.DirectoryServices;

namespace Allabex.UpdateService.Installers.Iis.Adsi
{
    public class IIsApplicationPools : DirectoryEntry
    {
        public const string ClassName = "IIsApplicationPools";

        public IIsApplicationPools(string machineName) :
            base(string.Format("IIS://{0}/W3SVC/AppPools", machineName))
        { }

        public IIsApplicationPools(string machineName, string userName, string password, AuthenticationTypes authType) :
            base(string.Format("IIS://{0}/W3SVC/AppPools", machineName), userName, password, authType)
        { }
    }
}
