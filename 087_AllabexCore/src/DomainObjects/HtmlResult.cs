using System;

namespace Allabex.Core.DomainObjects
{
    /// <summary>
    /// A result told to the user as an HTML page (header, body, footer), with a result code and
    /// optional data for the caller.
    /// </summary>
    [Serializable]
    public class HtmlResult
    {
        public HtmlResult()
        {
        }

        public HtmlResult(string htmlBody)
        {
            HtmlBody = htmlBody;
        }

        public HtmlResult(string htmlBody, object data)
        {
            HtmlBody = htmlBody;
            Data = data;
        }

        public string HtmlHeader { get; set; }

        public string HtmlBody { get; set; }

        public string HtmlFooter { get; set; }

        /// <summary>
        /// The whole page: header, body and footer one after another.
        /// </summary>
        public string HtmlCode => string.Concat(HtmlHeader, HtmlBody, HtmlFooter);

        /// <summary>
        /// Result code of the operation; 0 when it has nothing to report.
        /// </summary>
        public int Result { get; set; }

        /// <summary>
        /// Link the page refers to (for example a file to download).
        /// </summary>
        public string Link { get; set; }

        /// <summary>
        /// Data the operation returns besides the page.
        /// </summary>
        public object Data { get; set; }

        /// <summary>
        /// Kind of the page, for the client that shows it.
        /// </summary>
        public int Type { get; set; }

        /// <summary>
        /// Whether the client leaves the page shown after the operation.
        /// </summary>
        public bool IsLeave { get; set; }

        /// <summary>
        /// The controls of the form whose rules fail, each as its name and what is wrong; null when none was checked.
        /// </summary>
        public System.Collections.Generic.List<object[]> ControlResult { get; set; }
    }
}
