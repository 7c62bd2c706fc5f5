namespace Allabex.Core.MonoControls.Grid.Renderers
{
    /// <summary>
    /// Handles changes in the selection of a combo box
    /// </summary>
    /// <param name="sender">The sender of the event</param>
    /// <param name="args">Event parameters</param>
    public delegate void ComboSelectionChangedHandler(object sender, ComboSelectionChangedArgs args);
}
