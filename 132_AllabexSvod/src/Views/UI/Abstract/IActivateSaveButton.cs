namespace Allabex.Svod.Views.UI.Abstract
{
    /// <summary>
    /// A view with a save button that activates when the data is changed.
    /// </summary>
    public interface IActivateSaveButton
    {
        void AttachSaveButtonHandlers();

        void RemoveSaveButtonHandlers();
    }
}
