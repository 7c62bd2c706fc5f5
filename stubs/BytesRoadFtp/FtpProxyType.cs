// Stands in for BytesRoad.Net.Ftp.FtpProxyType: the kind of proxy the outside library connects through.
namespace BytesRoad.Net.Ftp
{
    public enum FtpProxyType
    {
        Socks5,
        HttpStandart,
        User_at_Host_Port
    }
}
