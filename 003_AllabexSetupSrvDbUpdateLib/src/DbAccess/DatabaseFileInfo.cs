namespace Allabex.SetupSrv.DbUpdate.Lib.DbAccess
{
    /// <summary>
    /// One file of a database: its path, size in MB, the most it may grow to (0 = no limit) and
    /// its growth step.
    /// </summary>
    public class DatabaseFileInfo
    {
        public string FilePath { get; set; }

        public long SizeMb { get; set; }

        public long MaxSize { get; set; }

        public long Delta { get; set; }
    }
}
