using Allabex.Core.Data;
using Allabex.Core.DomainObjects.ReportManager;

namespace Allabex.Meta.DomainObjects.Adapters
{
    /// <summary>The printing settings of the user as the screens that print read them.</summary>
    public class PrintAdapter
    {
        /// <summary>
        /// The format and viewer the user prints with. Where they are set and kept is shown in no part, so this refuses.
        /// </summary>
        public ViewerPrintFormat GetViewerPrintFormat(CommandArguments arguments)
        {
            throw new System.NotSupportedException("Where the format and viewer a user prints with are set and kept is shown in no part.");
        }
    }
}
