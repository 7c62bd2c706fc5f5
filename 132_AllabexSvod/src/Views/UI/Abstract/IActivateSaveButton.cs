namespace Allabex.Svod.Views.UI.Abstract
{
    /// <summary>
    /// A view with a save button that activates when the data is changed.
    /// </summary>
    public interface IActivateSaveButton
    {
        /// <summary>Makes the save button active (there are changes to save).</summary>
        void ActivateSaveButton();

        void AttachSaveButtonHandlers();

        void RemoveSaveButtonHandlers();

        /// <summary>
        /// Activates the save button when the rows of <paramref name="table"/> change.
        /// </summary>
        void AttachSaveButtonHandler(System.Data.DataTable table);

        void RemoveSaveButtonHandler(System.Data.DataTable table);
    }
}
