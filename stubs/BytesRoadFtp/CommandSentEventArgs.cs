// Stands in for BytesRoad.Net.Ftp.CommandSentEventArgs: the command the client sent, without its
// arguments (e.g. "PASV", "STOR").
namespace BytesRoad.Net.Ftp
{
    public delegate void CommandSentEventHandler(object sender, CommandSentEventArgs e);

    public class CommandSentEventArgs : EventArgs
    {
        public CommandSentEventArgs(string command)
        {
            Command = command;
        }

        public string Command { get; }
    }
}
