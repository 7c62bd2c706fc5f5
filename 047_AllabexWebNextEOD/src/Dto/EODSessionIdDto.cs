using Allabex.Core.DomainObjects;
using System;

namespace Allabex.WebNext.EOD.Dto
{
    /// <summary>
    /// DTO для callback фоновой задачи EOD
    /// </summary>
    public class EODSessionIdDto
    {
        /// <summary>
        /// Background task session the callback belongs to.
        /// </summary>
        public Guid SessionID { get; set; }

        /// <summary>
        /// Identifiers passed back as the client supplied them.
        /// </summary>
        public string ClientTaskId { get; set; }

        public string ClientEodId { get; set; }


        public HtmlResult HtmlResult { get; set; }

    }
}
