/*
 * Serializable result pairing the request text with the response text, plus an Exception property
 * for recording a failure.
 */
using System;

namespace Allabex.SMU.Smev
{
    /// <summary>
    /// Ответ
    /// </summary>
    [Serializable]
    public class SmevResponse
    {
        public String Request { get; set; }
        public String Response { get; set; }
        public Exception Exception { get; set; }
    }
}
