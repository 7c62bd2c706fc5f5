namespace Allabex.Core.MonoControls
{
    /// <summary>
    /// Enumeration identifying a state of a characteristics of a link.
    /// </summary>
    public enum MonoLinkState :int
    {

      /// <summary>
      /// Visited is 4, not 3, so it sits in its own bit.
      /// </summary>
      Normal   = 0,
      Hover    = 1,
      Active   = 2,
      Visited  = 4
    }
}
