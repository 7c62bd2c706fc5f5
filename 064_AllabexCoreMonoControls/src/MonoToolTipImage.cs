/*
 * Image shown in a tooltip, from Default 0 to Error 5. Custom 1 means a caller-supplied image.
 */
namespace Allabex.Core.MonoControls
{
    public enum MonoToolTipImage : int
    {
        Default    = 0,
        Custom     = 1,
        None       = 2,
        Info       = 3,
        Warning    = 4,
        Error      = 5
    }
}
