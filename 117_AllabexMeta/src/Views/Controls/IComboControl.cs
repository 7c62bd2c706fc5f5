namespace Allabex.Meta.Views.Controls
{
    /// <summary>
    /// A combo box of a document form, filled from the ComboValues of its schema.
    /// </summary>
    public interface IComboControl
    {
        /// <summary>Fills the list; with setAlone a single choice is selected at once.</summary>
        void SetComboSource(bool setAlone);
    }
}
