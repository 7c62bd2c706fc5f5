namespace Allabex.Core.MonoControls
{
    /// <summary>
    /// Represents the method that will handle the <see cref="MonoControlEventArgs"/> of a <see cref="Allabex.Core.MonoControls.MonoControl"/>.
    /// </summary>
    public delegate void ControlEventHandler(object sender, MonoControlEventArgs e);
}
