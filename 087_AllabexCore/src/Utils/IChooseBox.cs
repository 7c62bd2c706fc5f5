namespace Allabex.Core.Utils
{
    /// <summary>
    /// The dialog of a user interface that <see cref="ChooseBox"/> shows its questions in.
    /// </summary>
    public interface IChooseBox
    {
        /// <summary>
        /// Shows the text with the buttons given one by one; returns the index of the button
        /// pressed, -1 when the dialog was closed otherwise.
        /// </summary>
        int Show(string text, string caption, ChooseIcons icon, string defaultButton, params string[] arrayButtons);

        /// <summary>
        /// Shows the text with the buttons given as "first;second;..."; returns the index of the
        /// button pressed, -1 when the dialog was closed otherwise.
        /// </summary>
        int Show(string text, string caption, ChooseIcons icon, string buttons, int defaultButton);
    }
}
