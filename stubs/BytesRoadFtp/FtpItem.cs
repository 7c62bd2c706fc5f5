// Stands in for BytesRoad.Net.Ftp.FtpItem: one entry of a directory listing.
namespace BytesRoad.Net.Ftp
{
    public enum FtpItemType
    {
        File,
        Directory
    }

    public class FtpItem
    {
        public FtpItem(string name, FtpItemType itemType, long size, DateTime date)
        {
            Name = name;
            ItemType = itemType;
            Size = size;
            Date = date;
        }

        public string Name { get; }
        public FtpItemType ItemType { get; }
        public long Size { get; }
        public DateTime Date { get; }
    }
}
