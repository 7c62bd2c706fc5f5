/*
 * Defines the result of fetching an attachment and the settings bundle that every file storage
 * receives.
 */
using Allabex.SMEV.DomainObjects.Smev3;
using Allabex.SMEV.Utils;
using Allabex.SMEV.Utils.Web;
using Allabex.SMEV.WS.Smev3;
using Allabex.SMEV.WS.Smev3.Wrapper;

namespace Allabex.SMEV.Service2.SmevWorkers.Smev3
{
    /// <summary>
    /// FTP downloads set Success to false with ErrorMessage on a refused login; on success,
    /// Attachment holds the saved file.
    /// </summary>
    public class GetAttachmentResult
    {
        public bool Success { get; set; }
        public Smev3SaveAttachment Attachment { get; set; }
        public string ErrorMessage { get; set; }
    }

    /// <summary>
    /// Settings is passed to the constructor of each storage, and the FTP storage may overwrite the
    /// blank FTP credentials inside it.
    /// </summary>
    public class Smev3FileStorageSettings
    {
        public Smev3ConnectionSettings ConnectionSettings { get; set; }
        public SmevClientProxySettings ProxySettings { get; set; }
        public bool FtpLoggingEnabled { get; set; }
        public bool FtpPasvIPFixEnabled { get; set; }
        public SessionLogger Logger { get; set; }
    }
}
