/*
 * Controls when a control updates: OnPropertyChanged 0 is the default, and Never is 1.
 */
namespace Allabex.Core.MonoControls
{
    public enum MonoControlUpdateMode : int
    {
     OnPropertyChanged     = 0
     ,Never                = 1
    }
}
