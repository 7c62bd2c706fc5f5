/*
 * A three-state boolean. Default is 0, so an unset field means Default and not False; False is 2.
 */
namespace Allabex.Core.MonoControls
{
    public enum MonoDefaultableBoolean :int
    {
      Default = 0
      , True = 1
      , False =2

    }
}
