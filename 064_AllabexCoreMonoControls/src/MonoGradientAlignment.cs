/*
 * Area a gradient spans, from the element 1 up to the client area 4. Default is 0.
 */
namespace Allabex.Core.MonoControls
{
    public enum MonoGradientAlignment : int
    {
       Default    = 0
      ,Element    = 1
      ,Form       = 2
      ,Container  = 3
      ,Client     = 4
    }
}
