/*
 * Contract that turns renderer parameters into editor HTML content through an MVC HTML helper.
 */
using Microsoft.AspNetCore.Html;
using Microsoft.AspNetCore.Mvc.Rendering;

namespace Allabex.WebNext.Reports.Services
{
    public interface IRazorEditorBuilder
    {
        public IHtmlContent Build(IHtmlHelper htmlHelper, RazorViewRendererParams razorViewRendererParams);
    }
}
