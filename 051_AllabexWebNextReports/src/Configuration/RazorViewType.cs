/*
 * Names the two Razor view kinds: Spreadsheet and RichEdit.
 */
using Allabex.WebNext.Reports.Services;

namespace Allabex.WebNext.Reports.Configuration
{
    public enum RazorViewType
    {
        Spreadsheet,
        RichEdit,
    }
}
