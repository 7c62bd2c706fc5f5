namespace Allabex.ServiceFias.Tools;

public static class PathTools
{
    /// <summary>
    /// Creates the folder a file is to be written to.
    /// </summary>
    public static void CreateDirectoryFilePath(string filePath)
    {
        var directory = Path.GetDirectoryName(Path.GetFullPath(filePath));
        if (!string.IsNullOrEmpty(directory))
            Directory.CreateDirectory(directory);
    }

    /// <summary>
    /// Creates the folder; with clear, a folder left from before is emptied first.
    /// </summary>
    public static void CreateDirectory(string path, bool clear)
    {
        if (clear)
            DeleteDirectory(path, true);
        Directory.CreateDirectory(path);
    }

    public static void DeleteFile(string filePath)
    {
        if (File.Exists(filePath))
            File.Delete(filePath);
    }

    public static void DeleteDirectory(string path, bool recursive)
    {
        if (Directory.Exists(path))
            Directory.Delete(path, recursive);
    }
}
