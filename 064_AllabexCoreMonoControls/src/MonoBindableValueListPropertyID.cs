/*
 * Numbers the bindable properties of a value list, from DataSource 0 to BindingContextControl 5.
 */
namespace Allabex.Core.MonoControls
{
    public enum MonoBindableValueListPropertyID : int
    {
      DataSource = 0
      , DataMember = 1
      , DisplayMember = 2
      , ValueMember = 3
      , BindingContext = 4
      , BindingContextControl = 5

    }
}
