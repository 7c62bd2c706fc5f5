/*
 * Serializable request holding the message text, attached files and extra HTTP header name-value
 * pairs. No property is initialized, so each may be null.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;

namespace Allabex.SMU.Smev
{
    /// <summary>
    /// Запрос
    /// </summary>
    [Serializable]
    public class SmevRequest
    {
        public String Request { get; set; }
        public List<AttachmentFile> AttachmentFiles { get; set; }
        public NameValueCollection HttpHeaderParams { get; set; }
    }
}
