using System.Reflection;
using System.Text;

namespace Allabex.SMEV.Utils.Extensions;

/// <summary>
/// Embedded resources of assemblies.
/// </summary>
public static class AssemblyExtension
{
    /// <summary>
    /// The text of the resource embedded at the path (e.g. "Resources/XSD/a.xsd", named
    /// AssemblyName.Resources.XSD.a.xsd in the assembly); throws when there is none.
    /// </summary>
    public static string LoadString(this Assembly assembly, string path, Encoding encoding)
    {
        var name = assembly.GetName().Name + "." + path.TrimStart('/', '\\').Replace(" ", "_").Replace('\\', '.').Replace('/', '.');
        using var stream = assembly.GetManifestResourceStream(name)
            ?? throw new FileNotFoundException($"Ресурс \"{path}\" не найден в сборке {assembly.GetName().Name}.", name);
        using var reader = new StreamReader(stream, encoding ?? Encoding.UTF8);
        return reader.ReadToEnd();
    }
}
