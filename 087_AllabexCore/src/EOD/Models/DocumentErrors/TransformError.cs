using System.Data;
using Allabex.Core.DomainObjects.EOD;

namespace Allabex.Core.EOD.Models.DocumentErrors
{
    /// <summary>
    /// An error a transform element found in a row of a document.
    /// </summary>
    public class TransformError
    {
        /// <summary>The row the error is in.</summary>
        public DataRow Row { get; set; }

        public string Description { get; set; }

        public VerifyStatus Status { get; set; }

        public string Text { get; set; }

        public VerifyStatus Severity { get; set; }
    }
}
