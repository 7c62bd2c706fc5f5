/*
 * Application status codes, numbered stopped 0, running 1 and undefined 2.
 */
namespace Allabex.UpdateService.Installers.Iis.Adsi
{
    public static class AppStatus
    {
        public const int APPSTATUS_NOTDEFINED = 2;
        public const int APPSTATUS_RUNNING = 1;
        public const int APPSTATUS_STOPPED = 0;
    }
}
