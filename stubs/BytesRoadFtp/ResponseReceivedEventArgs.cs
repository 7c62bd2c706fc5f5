// Stands in for BytesRoad.Net.Ftp.ResponseReceivedEventArgs: a reply the client received.
namespace BytesRoad.Net.Ftp
{
    public delegate void ResponseReceivedEventHandler(object sender, ResponseReceivedEventArgs e);

    public class ResponseReceivedEventArgs : EventArgs
    {
        public ResponseReceivedEventArgs(FtpResponse response)
        {
            Response = response;
        }

        public FtpResponse Response { get; }
    }
}
