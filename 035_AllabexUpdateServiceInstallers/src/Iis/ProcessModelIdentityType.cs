using Allabex.UpdateService.Installers.Iis.Adsi;

namespace Allabex.UpdateService.Installers.Iis
{
    /// <summary>
    /// The identities an application pool runs under (the metabase's AppPoolIdentityType values).
    /// </summary>
    public static class ProcessModelIdentityType
    {
        public const int LocalSystem = AppPoolIdentityType.LOCAL_SYSTEM;
        public const int LocalService = AppPoolIdentityType.LOCAL_SERVICE;
        public const int NetworkService = AppPoolIdentityType.NETWORK_SERVICE;
        public const int SpecificUser = AppPoolIdentityType.SPECIFIC_USER;
    }
}
