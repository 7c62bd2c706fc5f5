/*
 * Serializable settings types: a server address with an optional proxy, and an FTP variant that
 * adds a login and password. It also defines attachment descriptors identified by UUID and file
 * name, whose request form additionally carries credentials.
 */
using System.Net;

namespace Allabex.SMU.Smev
{
    [System.Serializable]
    public class SmevServer
    {
        public IWebProxy Proxy { get; set; }
        public string Server { get; set; }
    }

    [System.Serializable]
    public class SmevFtpServer : SmevServer
    {
        public string Login { get; set; }
        public string Password { get; set; }
    }

    [System.Serializable]
    public class AttachmentFile
    {
        public string UUID { get; set; }
        public string FileName { get; set; }
    }

    [System.Serializable]
    public class AttachmentFileRequest : AttachmentFile
    {
        public string Login { get; set; }
        public string Password { get; set; }
    }
}
