namespace Allabex.Core.Utils
{
    /// <summary>
    /// The dialog of a user interface that <see cref="ChooseBox"/> shows its questions in.
    /// </summary>
    public interface IChooseBox
    {
        /// <summary>
        /// Shows the text with the buttons given one by one; returns the number of the button
        /// pressed (the first is 1), -1 when the dialog was closed otherwise.
        /// </summary>
        int Show(string text, string caption, ChooseIcons icon, string defaultButton, params string[] arrayButtons);

        /// <summary>
        /// Shows the text with the buttons given as "first;second;..." and defaultButton numbered
        /// from 1; returns the number of the button pressed, -1 when the dialog was closed otherwise.
        /// </summary>
        int Show(string text, string caption, ChooseIcons icon, string buttons, int defaultButton);
    }
}
