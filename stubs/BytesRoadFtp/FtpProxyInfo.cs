// Stands in for BytesRoad.Net.Ftp.FtpProxyInfo: the proxy settings of the outside library. The stand-in
// serves a local folder, so a proxy set here is kept but not passed through.
namespace BytesRoad.Net.Ftp
{
    public class FtpProxyInfo
    {
        public FtpProxyType Type { get; set; }

        public string Server { get; set; }

        public int Port { get; set; }

        public string User { get; set; }

        public string Password { get; set; }
    }
}
