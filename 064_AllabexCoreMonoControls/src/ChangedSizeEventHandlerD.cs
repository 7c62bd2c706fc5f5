namespace Allabex.Core.MonoControls
{
    /// <summary>
    /// Represents the method that will handle the <see cref="ChangedSizeEventArgs"/> of a <see cref="Allabex.Core.MonoControls.MonoControl"/>.
    /// </summary>
    public delegate void ChangedSizeEventHandler(object sender, ChangedSizeEventArgs e);
}
