/*
 * Text rendering engine: Default 0, GDI 1 or GDIPlus 2.
 */
namespace Allabex.Core.MonoControls
{
    public enum MonoTextRenderingMode : int
    {
        Default  = 0
        , GDI    = 1
        ,GDIPlus = 2
    }
}
