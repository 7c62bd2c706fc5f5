namespace Allabex.Core.MonoControls.Utils
{
    /// <summary>
    /// Opens text files in the program's own text editor window (<see cref="NotepadWindow"/>).
    /// </summary>
    public static class Notepad
    {
        /// <summary>
        /// Shows a new editor window with the file <paramref name="fileName"/> loaded.
        /// </summary>
        public static void Open(string fileName)
        {
            var window = new NotepadWindow(fileName);
            window.ShowAll();
        }
    }
}
