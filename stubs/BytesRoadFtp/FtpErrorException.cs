// Stands in for BytesRoad.Net.Ftp.FtpErrorException: the server answered a command with an error reply
// (code 4xx or 5xx, e.g. 530 when the login is refused, 550 when a file is missing).
namespace BytesRoad.Net.Ftp
{
    public class FtpErrorException : Exception
    {
        public FtpErrorException(FtpResponse response) : base(response.RawString)
        {
            Response = response;
        }

        public FtpResponse Response { get; }

        public int Code => Response.Code;
    }
}
