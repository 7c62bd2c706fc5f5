/*
 * Describes the WCF message for one file upload. Credentials, target path, file info, length and
 * the zip and overwrite flags travel as headers the receiver must understand, while the file bytes
 * stream as the single body member. Dispose closes and clears the stream, ignoring any error from
 * Close, and a second call does nothing.
 */
using System;
using System.IO;
using System.ServiceModel;

using Allabex.WCF.Common;
using Allabex.WCF.UpdateService.Common;

namespace Allabex.WCF.UpdateService
{
    [MessageContract]
    [Serializable]
    public class UploadFileRequest : IDisposable
    {
        #region Field
        private CredentialInfo m_Credentials;
        private string m_ServerFilePath;
        private UploadFileInfo m_FileInfo;
        private long m_ContentLength;
        private bool m_Zipped;
        private bool m_Rewrite;
        private Stream m_Content;

        #endregion

        #region Constructors

        public UploadFileRequest()
        {
        }

        #endregion


        #region Properties

        [MessageHeader(MustUnderstand = true)]
        public CredentialInfo Credentials
        {
            get { return m_Credentials; }
            set { m_Credentials = value; }
        }
        [MessageHeader(MustUnderstand = true)]
        public string ServerFilePath
        {
            get { return m_ServerFilePath; }
            set { m_ServerFilePath = value; }
        }
        [MessageHeader(MustUnderstand = true)]
        public UploadFileInfo FileInfo
        {
            get { return m_FileInfo; }
            set { m_FileInfo = value; }
        }
        [MessageHeader(MustUnderstand = true)]
        public long ContentLength
        {
            get { return m_ContentLength; }
            set { m_ContentLength = value; }
        }
        [MessageHeader(MustUnderstand = true)]
        public bool Zipped
        {
            get { return m_Zipped; }
            set { m_Zipped = value; }
        }
        [MessageHeader(MustUnderstand = true)]
        public bool Rewrite
        {
            get { return m_Rewrite; }
            set { m_Rewrite = value; }
        }
        /// <summary>
        /// A streamed WCF message contract can have the Stream as its only body member, which is
        /// why every other value is a header.
        /// </summary>
        [MessageBodyMember(Order = 1)]
        public Stream Content
        {
            get { return m_Content; }
            set { m_Content = value; }
        }

        #endregion
        #region Methods

        public void Dispose()
        {
            if (Content != null)
            {
                try
                {
                    // An error from Close is swallowed so that Content is still set to null and
                    // Dispose does not throw from here.
                    Content.Close();
                }
                catch { }
                Content = null;
            }
        }
        public override string ToString()
        {
            // Example: the FileInfo text followed by Size:1024 for a length of 1024.
            return string.Format("{0} Size:{1}", FileInfo, ContentLength);
        }

        #endregion

    }
}
