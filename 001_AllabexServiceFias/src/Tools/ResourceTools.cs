using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;

namespace Allabex.ServiceFias.Tools;

public static class ResourceTools
{
    /// <summary>
    /// Reads an embedded resource of the calling assembly given by its path in the project, such as
    /// "Resources\SQL\GAR\func\getregion.sql".
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public static string LoadStringFromCallingAssembly(string resourcePath, Encoding encoding)
    {
        var assembly = Assembly.GetCallingAssembly();
        var name = assembly.GetName().Name + "." + resourcePath.Replace('\\', '.').Replace('/', '.');
        using var stream = assembly.GetManifestResourceStream(name)
            ?? throw new FileNotFoundException("Ресурс не найден: " + name);
        using var reader = new StreamReader(stream, encoding);
        return reader.ReadToEnd();
    }
}
