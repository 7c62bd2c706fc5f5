/*
 * Says when a bound data source is updated. Never takes the implicit next value, 2.
 */
namespace Allabex.Core.MonoControls
{
    public enum MonoDataSourceUpdateMode : int
    {
     OnValidation = 0
      ,OnPropertyChanged  = 1
      ,Never
    }
}
