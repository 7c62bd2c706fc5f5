using System;
using System.IO;
using System.ServiceModel;

namespace Allabex.WCF.UpdateService.Common
{
    /// <summary>
    /// A file of a version sent as a stream: its item and length in the headers, the content
    /// (gzipped when Zipped) in the body.
    /// </summary>
    [MessageContract]
    public class DownloadUpdateFileResponse : IDisposable
    {
        [MessageHeader(MustUnderstand = true)]
        public UpdateItemInfo UpdateFileInfo { get; set; }

        [MessageHeader(MustUnderstand = true)]
        public bool Zipped { get; set; }

        [MessageHeader(MustUnderstand = true)]
        public long FileLength { get; set; }

        [MessageBodyMember(Order = 1)]
        public Stream Content { get; set; }

        public void Dispose()
        {
            if (Content != null)
            {
                Content.Close();
                Content = null;
            }
        }
    }
}
