/*
 * Renders Razor output to strings asynchronously: named views, documents by file name, workbooks,
 * text, and a new workbook for a session.
 */
using Allabex.Core.WebNext.Models.Core;

namespace Allabex.WebNext.Reports.Services
{
    public interface IRazorViewRenderer
    {
        Task<string> Render(string viewName, RazorViewRendererParams parameters);

        Task<string> RenderDocument(string fileName, RazorViewRendererParams renderParams);

        /// <summary>
        /// Recommended to use this method instead of Render
        /// </summary>
        Task<string> RenderWorkbook(RazorViewRendererParams renderParams);
        /// <summary>
        /// Takes only the user session, with no render parameters.
        /// </summary>
        Task<string> RenderNewWorkbook(UserSession user);
        Task<string> RenderText(RazorViewRendererParams renderParams);
    }
}
