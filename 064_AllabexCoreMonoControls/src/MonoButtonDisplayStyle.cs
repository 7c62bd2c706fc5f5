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
      // The name the scheduler form uses: the button shows always, at the right of the editor.
      ,OnRight = Always



    }
}
