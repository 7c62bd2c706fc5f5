namespace Allabex.SMEV.Utils.Extensions;

/// <summary>
/// File and folder operations that leave no error for what is already as wanted.
/// </summary>
public static class PathHelper
{
    public static string Combine(params string[] paths)
    {
        return Path.Combine(paths);
    }

    /// <summary>
    /// Creates the folder with its parents; an existing folder is kept.
    /// </summary>
    public static void CreateDirectory(string path)
    {
        Directory.CreateDirectory(path);
    }

    /// <summary>
    /// Deletes the folder with all it holds; a missing folder is no error.
    /// </summary>
    public static void DeleteDirectory(string path)
    {
        if (!string.IsNullOrEmpty(path) && Directory.Exists(path))
            Directory.Delete(path, true);
    }

    /// <summary>
    /// Deletes the file; a missing file is no error.
    /// </summary>
    public static void DeleteFile(string path)
    {
        if (!string.IsNullOrEmpty(path) && File.Exists(path))
            File.Delete(path);
    }

    /// <summary>
    /// Renames (moves) the file, replacing a file of the new name.
    /// </summary>
    public static void RenameFile(string path, string newPath)
    {
        File.Move(path, newPath, true);
    }
}
