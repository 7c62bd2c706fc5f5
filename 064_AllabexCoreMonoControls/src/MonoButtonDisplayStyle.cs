namespace Allabex.Core.MonoControls
{
    /// <summary>
    /// Never is 0, so an unset field hides the button.
    /// </summary>
    public enum MonoButtonDisplayStyle : int
    {
     Never         = 0
      ,Always      = 1
      ,OnMouseEnter = 2



    }
}
