using System.ServiceModel;

namespace Allabex.WCF.UpdateService.Common
{
    /// <summary>
    /// The answer to a streamed upload: the path the file was written to, or the error that
    /// stopped it.
    /// </summary>
    [MessageContract]
    public class UploadFileResponse
    {
        [MessageHeader]
        public string FilePath { get; set; }

        [MessageHeader]
        public string Error { get; set; }
    }
}
