/*
 * Holds one server binding: schema, IP address, port and host name. Its text form is what
 * CreateNewSite passes to IIS.
 */
namespace Allabex.UpdateService.Installers.Iis.Adsi
{
    public class ServerBinding
    {
        public ServerBinding()
        {

        }

        public ServerBinding(string schema, string ipAddress, int port, string hostName)
        {
            this.Schema = schema;
            this.IPAddress = ipAddress;
            this.Port = port;
            this.Hostname = hostName;
        }

        public string Schema { get; set; }

        public string IPAddress { get; set; }

        public int Port { get; set; }

        public string Hostname { get; set; }

        /// <summary>
        /// Schema is left out of the text. A null IP or host prints as empty, so port 80 with
        /// neither gives ":80:".
        /// </summary>
        public override string ToString()
        {
            return string.Format("{0}:{1}:{2}", this.IPAddress, this.Port, this.Hostname);
        }
    }
}
