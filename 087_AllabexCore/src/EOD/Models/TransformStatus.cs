using System.Collections.Generic;
using Allabex.Core.EOD.Models.DocumentErrors;

namespace Allabex.Core.EOD.Models
{
    /// <summary>
    /// The state of a running document transform: the errors its elements found.
    /// </summary>
    public class TransformStatus
    {
        public TransformStatus()
        {
            Errors = new List<TransformError>();
        }

        public List<TransformError> Errors { get; private set; }
    }
}
