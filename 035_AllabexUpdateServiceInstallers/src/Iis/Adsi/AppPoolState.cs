/*
 * Numeric codes of the AppPoolState metabase property, which GetAppPoolInfos copies into
 * AppPoolInfo.State; ClassName holds that property's name.
 */
namespace Allabex.UpdateService.Installers.Iis.Adsi
{
    //http://iis.net/previousversions/tn/ee677130(v=vs.90)
    //http://msdn.microsoft.com/en-us/library/ms675324(v=vs.90).aspx
    public static class AppPoolState
    {
        public const int MD_APPPOOL_STATE_STARTING = 1;
        public const int MD_APPPOOL_STATE_STARTED = 2;
        public const int MD_APPPOOL_STATE_STOPPING = 3;
        public const int MD_APPPOOL_STATE_STOPPED = 4;

        public const string ClassName = "AppPoolState";
    }
}
