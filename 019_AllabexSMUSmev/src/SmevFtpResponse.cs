/*
 * Serializable result listing attachment files. The constructor starts the list empty, so callers
 * can add files without a null check.
 */
using System;
using System.Collections.Generic;

namespace Allabex.SMU.Smev
{
    [Serializable]
    public class SmevFtpResponse
    {
        public List<AttachmentFile> Files { get; set; }
        public SmevFtpResponse()
        {
            Files = new List<AttachmentFile>();
        }
    }
}
