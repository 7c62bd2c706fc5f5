/*
 * Serializable request pairing a download path with the attachment files to fetch, each file
 * carrying its own login and password.
 */
using System;
using System.Collections.Generic;

namespace Allabex.SMU.Smev
{
    [Serializable]
    public class SmevFtpRequest
    {
        public String DownloadPath { get; set; }
        public List<AttachmentFileRequest> AttachmentFiles { get; set; }
    }
}
