// Internal, seen by the parts that call it by this namespace: the parts 008/009/011 and 045 import
// Allabex.Utilities beside another PathHelper (Allabex.SMEV.Utils.Extensions, Allabex.Core.Utils),
// where a public one would make their unqualified calls ambiguous.
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("Allabex.Svod.DomainPresenters")]

namespace Allabex.Utilities;

using System;
using System.IO;
using System.Linq;

/// <summary>
/// Files and folders by their path; what is already as wanted is no error.
/// </summary>
internal static class PathHelper
{
    /// <summary>
    /// The path with each character a path may not hold replaced by '_'.
    /// </summary>
    public static string ReplaceInvalidPathChars(string path)
    {
        return Replace(path, Path.GetInvalidPathChars());
    }

    private static string Replace(string text, char[] invalidChars)
    {
        return string.IsNullOrEmpty(text) ? text : new string(text.Select(c => invalidChars.Contains(c) ? '_' : c).ToArray());
    }

    /// <summary>
    /// Deletes the file, a read-only one too; a missing file is no error.
    /// </summary>
    public static void DeleteFile(string path)
    {
        if (!string.IsNullOrEmpty(path) && File.Exists(path))
        {
            File.SetAttributes(path, FileAttributes.Normal);
            File.Delete(path);
        }
    }
}
