/*
 * Value type describing one backup entry; UpdateTask keeps these in BackupList.
 */
namespace Allabex.SetupSrv.DbUpdate.Lib.Objects
{
    public struct BackupItem
    {
        public string Version { get; set; }
        public string Build { get; set; }
        public string CreationDate { get; set; }
        public string FileName { get; set; }
    }
}
