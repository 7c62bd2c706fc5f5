namespace Allabex.SetupSrv.DbUpdate.Lib.Models
{
    /// <summary>
    /// Server facts a command set reads once and keeps: empty means not read yet.
    /// </summary>
    public class CommandsCache
    {
        /// <summary>
        /// Path separator of the server's OS.
        /// </summary>
        public string ServerOsBackSlash { get; set; }

        /// <summary>
        /// Root folder of the server's data.
        /// </summary>
        public string DataPath { get; set; }
    }
}
