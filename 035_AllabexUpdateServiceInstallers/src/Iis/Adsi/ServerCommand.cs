namespace Allabex.UpdateService.Installers.Iis.Adsi
{
    //http://support.microsoft.com/kb/327301
    //http://www.iis.net/ConfigReference/system.applicationHost/sites/site
    public static class ServerCommand
    {
        /// <summary>
        /// The values are sequential codes, written to ServerCommand to change a site's state.
        /// </summary>
        public const int StartSite = 1;
        public const int StopSite = 2;
        public const int PauseSite = 3;
        public const int ContinueSite = 4;

        public const string ClassName = "ServerCommand";
    }
}
