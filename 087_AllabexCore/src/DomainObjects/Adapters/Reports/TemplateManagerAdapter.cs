using System;
using Allabex.Core.Data;

namespace Allabex.Core.DomainObjects.Adapters.Reports
{
    /// <summary>
    /// The print templates of the template manager as the form designer takes them out of the data base.
    /// </summary>
    public class TemplateManagerAdapter
    {
        /// <summary>
        /// The script (one line of it per row, column TEXT) that writes the template the arguments name into another
        /// data base (the administrator's template when the arguments say so).
        /// </summary>
        public RelationalOutcome SaveTemplateToScript(CommandArguments arguments)
        {
            throw new NotSupportedException("How a print template is written out as a script is shown in no part.");
        }
    }
}
