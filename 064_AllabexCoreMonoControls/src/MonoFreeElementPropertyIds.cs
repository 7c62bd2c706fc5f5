/*
 * Numbers the free element's properties: an override 0, ImageSize 1, then node appearances 2 to 7
 * for each node state.
 */
namespace Allabex.Core.MonoControls
{
  public enum MonoFreeElementPropertyIds : int
  {
     MonoFreeOverride      = 0
    ,ImageSize          = 1
    ,ActiveNodeAppearance   = 2
    ,ExpandedNodeAppearance = 3
    ,HotTrackingNodeAppearance =4
    ,NodeAppearance      =5
    ,SelectedNodeAppearance =6
    ,LabelEditAppearance   =7
  }
}
