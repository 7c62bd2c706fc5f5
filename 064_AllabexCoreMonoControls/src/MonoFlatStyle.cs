/*
 * Flat styles for buttons, from Flat 0 to System 3.
 */
namespace Allabex.Core.MonoControls
{
    public enum MonoFlatStyle : int
    {
       Flat     = 0
      ,Popup    = 1
      ,Standard = 2
      ,System   = 3
    }
}
