namespace Allabex.UpdateService.Installers.Iis.Adsi
{
    /// <summary>
    ///  The AppPoolIdentityType metabase property specifies an application pool identity.     
    /// </summary>
    /// http://msdn.microsoft.com/en-us/library/ms534362(v=vs.90).aspx 
    public static class AppPoolIdentityType
    {
        /// <summary>
        /// Local System.		
        /// </summary>
        public const int LOCAL_SYSTEM = 0;

        /// <summary>
        /// Metabase value 1 runs the pool as Local Service.
        /// </summary>
        public const int LOCAL_SERVICE = 1;

        public const int NETWORK_SERVICE = 2;

        /// <summary>
        /// Value 3 requires a user name and password to be set on the pool.
        /// </summary>
        public const int SPECIFIC_USER = 3;

        /// <summary>
        /// Network Service is used when no identity is given.
        /// </summary>
        public const int DefaultValue = NETWORK_SERVICE;

        public const string ClassName = "AppPoolIdentityType";
    }
}
