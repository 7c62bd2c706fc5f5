/*
 * Kinds of value-list changes, from None 0 to ItemChanged 6.
 */
namespace Allabex.Core.MonoControls
{
    public enum MonoValueListChangeType : int
    {
        None = 0
        ,ItemAdded = 1
        ,ItemRemoved = 2
        ,ListCleared =3
        ,DataBound   =4
        ,ItemsAdded  =5
        ,ItemChanged =6
    }
}
