/*
 * When an ink button shows; Default is 0.
 */
namespace Allabex.Core.MonoControls
{
    public enum MonoShowInkButton : int
    {
     Default = 0
     , WhenInkAvailable = 1
     , Always = 2
     , Never = 3

    }
}
