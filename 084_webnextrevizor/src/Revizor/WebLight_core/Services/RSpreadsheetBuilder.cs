using Allabex.WebNext.Reports.Services;
using Microsoft.AspNetCore.Html;
using Microsoft.AspNetCore.Mvc.Rendering;

namespace Allabex.Revizor.WebLight_core.Services
{
    /// <summary>
    /// The spreadsheet editor of the audit application on a Razor page: the element the client mounts the editor
    /// in, with the document and the editing mode of the render parameters.
    /// </summary>
    public class RSpreadsheetBuilder : ISpreadsheetBuilder
    {
        public IHtmlContent Build(IHtmlHelper htmlHelper, RazorViewRendererParams razorViewRendererParams)
        {
            var tag = new TagBuilder("div");
            tag.Attributes["id"] = razorViewRendererParams.DocumentName;
            tag.AddCssClass("r-spreadsheet");
            tag.Attributes["data-mode"] = razorViewRendererParams.Mode.ToString();
            tag.Attributes["data-path-base"] = razorViewRendererParams.PathBase;
            tag.Attributes["data-document-id"] = razorViewRendererParams.DocumentId;
            tag.Attributes["data-path"] = razorViewRendererParams.Path;
            tag.Attributes["data-new"] = razorViewRendererParams.New ? "true" : "false";
            return tag;
        }
    }
}
