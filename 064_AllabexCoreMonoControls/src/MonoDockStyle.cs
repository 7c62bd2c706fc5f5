/*
 * Docking positions; None 0 is the default and Fill is 5.
 */
namespace Allabex.Core.MonoControls
{
    public enum MonoDockStyle: int
    {
      None     = 0
      ,Top      = 1
      ,Bottom   = 2
      ,Left     = 3
      ,Right    = 4
      , Fill     = 5




    }
}
