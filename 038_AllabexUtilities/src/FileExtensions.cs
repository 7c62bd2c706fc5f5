namespace Allabex.Utilities;

using System;
using System.IO;

/// <summary>
/// Files and folders named by their path.
/// </summary>
public static class FileExtensions
{
    /// <summary>
    /// Deletes the folder with all it holds; false when it could not be deleted.
    /// </summary>
    public static bool DeleteDirectory(this string path)
    {
        try
        {
            if (Directory.Exists(path))
                Directory.Delete(path, true);
            return true;
        }
        catch (Exception)
        {
            return false;
        }
    }

    /// <summary>
    /// Deletes the file; false when it could not be deleted.
    /// </summary>
    public static bool DeleteFile(this string path)
    {
        try
        {
            File.Delete(path);
            return true;
        }
        catch (Exception)
        {
            return false;
        }
    }

    /// <summary>
    /// Path of the file in the folder, its name with the characters a file name cannot hold
    /// replaced by "_"; the folder is made when missing.
    /// </summary>
    public static string GetValidFilePath(this string folder, string fileName)
    {
        foreach (var c in Path.GetInvalidFileNameChars())
            fileName = fileName.Replace(c, '_');
        Directory.CreateDirectory(folder);
        return Path.Combine(folder, fileName);
    }
}
