/*
 * Razor helper extensions that obtain rich-edit or spreadsheet settings markup by passing the
 * view's IHtmlHelper and the render parameters to the given builder's Build, adding no logic of
 * their own.
 */
using Allabex.WebNext.Reports.Services;
using Microsoft.AspNetCore.Html;
using Microsoft.AspNetCore.Mvc.Rendering;

namespace Allabex.WebNext.Reports.Utils;

public static class HtmlHelperExtensions
{
    public static IHtmlContent CreateRicheditSettings(
        this IHtmlHelper helper,
        IRichEditBuilder richEditBuilder,
        RazorViewRendererParams razorViewRendererParams)
    => richEditBuilder.Build(helper, razorViewRendererParams);

    public static IHtmlContent CreateSpreadsheetSettings(
        this IHtmlHelper helper,
        ISpreadsheetBuilder spreadsheetBuilder,
        RazorViewRendererParams razorViewRendererParams)
    =>
        spreadsheetBuilder.Build(helper, razorViewRendererParams);

}
