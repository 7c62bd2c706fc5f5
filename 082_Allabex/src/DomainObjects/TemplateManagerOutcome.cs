using System;
using System.Data;

namespace Allabex.Reports.DomainObjects
{
    /// <summary>
    /// State of the print template manager screen, handed to the web client as it is.
    /// </summary>
    [Serializable]
    public class TemplateManagerOutcome
    {
        /// <summary>
        /// The print template files: their name and the objects that print with them (code).
        /// </summary>
        public DataTable Templates { get; set; }
    }
}
