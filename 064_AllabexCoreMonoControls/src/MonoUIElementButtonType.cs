/*
 * Button behaviour: PushButton 0 or Toggle 1.
 */
namespace Allabex.Core.MonoControls
{
    public enum MonoUIElementButtonType : int
    {
        PushButton  = 0
       ,Toggle      = 1

    }
}
