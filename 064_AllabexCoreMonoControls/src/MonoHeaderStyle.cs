/*
 * Header drawing styles from Default 0 to 4.
 */
namespace Allabex.Core.MonoControls
{
    public enum MonoHeaderStyle : int
    {
      Default   = 0
      ,Standard  = 1
      ,WindowsXPCommand = 2
      ,XPThemed = 3

      ,WindowsVista = 4
    }
}
