/*
 * Caption orientation from either a Horizontal or a Default base, each with Plus90, Plus180 and
 * Plus270 variants. Default is zero.
 */
namespace Allabex.Core.MonoControls.Mdi
{
    public enum MonoCaptionOrientation
    {
        Default,
        Horizontal,
        HorizontalPlus90,
        HorizontalPlus180,
        HorizontalPlus270,
        DefaultPlus90,
        DefaultPlus180,
        DefaultPlus270
    }
}
