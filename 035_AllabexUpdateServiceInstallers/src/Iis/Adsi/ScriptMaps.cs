/*
 * Script map flag bits. MD_SCRIPTMAPFLAG combines the script and check-path-info flags, giving 1 |
 * 4 = 5.
 */
namespace Allabex.UpdateService.Installers.Iis.Adsi
{
    public static class ScriptMaps
    {
        public const int MD_SCRIPTMAPFLAG_SCRIPT = 0x00000001;
        public const int MD_SCRIPTMAPFLAG_CHECK_PATH_INFO = 0x00000004;
        public const int MD_SCRIPTMAPFLAG = MD_SCRIPTMAPFLAG_SCRIPT | MD_SCRIPTMAPFLAG_CHECK_PATH_INFO;

        public const string ClassName = "ScriptMaps";
    }
}
