/*
 * Site state codes 1 to 7 for the ServerState property, whose name ClassName holds. Codes 1 to 4
 * match the numbering in AppPoolState.
 */
namespace Allabex.UpdateService.Installers.Iis.Adsi
{
    //http://www.iis.net/ConfigReference/system.applicationHost/sites/site
    public static class ServerState
    {
        public const int STARTING = 1;
        public const int STARTED = 2;
        public const int STOPPING = 3;
        public const int STOPPED = 4;
        public const int PAUSING = 5;
        public const int PAUSED = 6;
        public const int CONTINUING = 7;

        public const string ClassName = "ServerState";
    }
}
