/*
 * Which message box button is the default. The values are 0, 256 and 512, not button indexes, so
 * only Button1 equals its index.
 */
namespace Allabex.Core.MonoControls
{
    public enum MonoMessageBoxDefaultButton: int
    {
    Button1 = 0,
    Button2 = 256,
    Button3 = 512
    }
}
