namespace Allabex.EOD.Web.Utils;

public static class EodFileUtils
{
    /// <summary>
    /// A name the client gave for a file or folder of the exchange, when it is a plain name: null
    /// for an empty name, "." or "..", or a name with a folder part ("a/b", "..\b"), so the name
    /// cannot lead out of the exchange's folders.
    /// </summary>
    public static string GetSafeName(string name)
    {
        if (string.IsNullOrEmpty(name) || name == "." || name == ".." || name.IndexOfAny(new[] { '/', '\\' }) >= 0
            || name.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0)
            return null;
        return name;
    }
}
