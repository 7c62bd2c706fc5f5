/*
 * Describes one database file. Every property has a default that marks it unknown or unused until
 * it is filled in.
 */
namespace Allabex.SetupSrv.DbUpdate.Lib.Objects
{
    public class DatabaseFile
    {
        public string FullFileName { get; set; } = "";
        public string FileGroup { get; set; } = "not_used";
        public string LogicalName { get; set; } = "unknown";
        public string Postfix { get; set; } = "_unknown.unf";

        public DatabaseFileTypeEnum DatabaseFileType { get; set; } = DatabaseFileTypeEnum.DbfUnknown;
        public enum DatabaseFileTypeEnum
        {
            DbfData,
            DbfLog,  
            DbfControl,
            DbfUnknown
        }

        /// <summary>
        /// Defaults to 50 when no size is assigned.
        /// </summary>
        public int FileSize { get; set; } = 50;
    }
}
