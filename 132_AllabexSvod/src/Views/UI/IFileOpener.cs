namespace Allabex.Svod.Views.UI
{
    /// <summary>
    /// Opens a file the program wrote (an export, a protocol) with the program the user's system
    /// opens such files with.
    /// </summary>
    public interface IFileOpener
    {
        void FileOpen(string path);
    }
}
