// Stands in for BytesRoad.Net.Ftp.FtpDataType: the transfer type (TYPE A / TYPE I) of the outside library.
namespace BytesRoad.Net.Ftp
{
    public enum FtpDataType
    {
        Ascii,
        Binary
    }
}
