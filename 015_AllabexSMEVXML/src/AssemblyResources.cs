using System.Collections.Concurrent;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace Allabex.SMEV.XML;

/// <summary>
/// Names embedded resources (XSD and XSL files) by URI: res://AssemblyName/Folder/File, which
/// XmlHelper.GetEmbeddedXmlSchemaSet reads back. The assembly is the loaded one that embeds the
/// file (resource name AssemblyName + "." + path with '/' as '.' and ' ' as '_'), else the caller.
/// </summary>
public static class AssemblyResources
{
    public const string SCHEME = "res";

    private static readonly ConcurrentDictionary<string, string> Uris = new ConcurrentDictionary<string, string>();

    [MethodImpl(MethodImplOptions.NoInlining)]
    public static string GetResourceUri(string path)
    {
        var caller = Assembly.GetCallingAssembly();
        return Uris.GetOrAdd(path, p => $"{SCHEME}://{(FindAssembly(p) ?? caller).GetName().Name}/{p.TrimStart('/')}");
    }

    /// <summary>
    /// The manifest resource name a path has in an assembly.
    /// </summary>
    private static string GetResourceName(Assembly assembly, string path) =>
        assembly.GetName().Name + "." + path.TrimStart('/').Replace(" ", "_").Replace('\\', '.').Replace('/', '.');

    private static Assembly FindAssembly(string path)
    {
        foreach (var assembly in AppDomain.CurrentDomain.GetAssemblies())
        {
            if (assembly.IsDynamic)
                continue;
            var name = GetResourceName(assembly, path);
            if (assembly.GetManifestResourceNames().Contains(name))
                return assembly;
        }

        return null;
    }
}
