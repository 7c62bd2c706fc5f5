namespace Allabex.Core.MonoControls
{
    /// <summary>
    /// Represents the method that will handle the <see cref="BeforeExitEditModeEventArgs"/> of a <see cref="Allabex.Core.MonoControls.MonoControl"/>.
    /// </summary>
    public delegate void BeforeExitEditModeEventHandler(object sender, BeforeExitEditModeEventArgs e);
}
