/*
 * Numbers the appearance properties of a check editor, one per visual state.
 */
namespace Allabex.Core.MonoControls
{
    public enum MonoCheckEditorPropertyIds : int
    {
     
      Appearance               = 0
      ,CheckedAppearance      = 1
      ,HotTrackingAppearance  = 2
      ,IndeterminateAppearance = 3



    }
}
