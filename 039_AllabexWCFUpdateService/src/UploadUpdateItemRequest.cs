/*
 * Describes the WCF message for uploading one item of an update. Credentials, application name,
 * version, item info, file length and zip flag go in must-understand headers, and the content
 * streams as the sole body member. Dispose closes and clears the stream; unlike UploadFileRequest
 * it lets an error from Close propagate, leaving Content set.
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
    public class UploadUpdateItemRequest : IDisposable
    {
        #region Fields
        private CredentialInfo m_Credentials;
        private string m_AppName;
        /// <summary>
        /// The version travels as a string, not a Version, so the receiver has to parse it.
        /// </summary>
        private string m_UpdateVersion;
        private UpdateItemInfo m_ItemInfo;
        private long m_FileLength;
        private bool m_Zipped;
        private Stream m_Content;
        #endregion
        #region Constructors

        public UploadUpdateItemRequest()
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
        public string AppName
        {
            get { return m_AppName; }
            set { m_AppName = value; }
        }
        [MessageHeader(MustUnderstand = true)]
        public string UpdateVersion
        {
            get { return m_UpdateVersion; }
            set { m_UpdateVersion = value; }
        }
        [MessageHeader(MustUnderstand = true)]
        public UpdateItemInfo ItemInfo
        {
            get { return m_ItemInfo; }
            set { m_ItemInfo = value; }
        }
        [MessageHeader(MustUnderstand = true)]
        public long FileLength
        {
            get { return m_FileLength; }
            set { m_FileLength = value; }
        }
        /// <summary>
        /// As the only body member, this Stream can be sent streamed; everything else has to be a
        /// header.
        /// </summary>
        [MessageBodyMember(Order = 1)]
        public Stream Content
        {
            get { return m_Content; }
            set { m_Content = value; }
        }
        [MessageHeader(MustUnderstand = true)]
        public bool Zipped
        {
            get { return m_Zipped; }
            set { m_Zipped = value; }
        }
        #endregion
        #region Methods

        public void Dispose()
        {
            if (Content != null)
            {
                // If Close throws, the next line is skipped and Content keeps the stream.
                Content.Close();
                Content = null;
            }
        }
        public override string ToString()
        {
            // Example: the ItemInfo text followed by Size:2048 for a length of 2048.
            return string.Format("{0} Size:{1}", ItemInfo, FileLength);
        }

        #endregion

    }
}
