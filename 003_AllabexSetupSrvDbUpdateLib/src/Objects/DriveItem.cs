/*
 * Value type pairing a drive name and mount name with a size.
 */
namespace Allabex.SetupSrv.DbUpdate.Lib.Objects
{
    public struct DriveItem
    {
        public string DriveName { get; set; }
        public string MountName { get; set; }
        public long Size { get; set; }
    }
}
