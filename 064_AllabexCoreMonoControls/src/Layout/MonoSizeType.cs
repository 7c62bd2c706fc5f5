/*
 * Size type: AutoSize, which is zero, Absolute or Percent.
 */
namespace Allabex.Core.MonoControls.Layout
{
    public enum MonoSizeType
    {
        AutoSize,
        Absolute,
        Percent
    }
}
