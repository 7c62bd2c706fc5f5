using System.Reflection;
using System.Xml;
using System.Xml.Schema;

namespace Allabex.SMEV.Utils;

public static class XmlHelper
{
    /// <summary>
    /// Builds a schema set from XSD files embedded in assemblies. Each name is a resource URI of
    /// the form scheme://AssemblyName/Folder/File.xsd (as AssemblyResources.GetResourceUri gives);
    /// includes and imports inside the schemas resolve relative to it in the same assembly.
    /// </summary>
    public static XmlSchemaSet GetEmbeddedXmlSchemaSet(params string[] xsds)
    {
        var schemaSet = new XmlSchemaSet { XmlResolver = new EmbeddedResourceResolver() };
        foreach (var xsd in xsds)
        {
            schemaSet.Add(null, xsd);
        }

        return schemaSet;
    }

    /// <summary>
    /// Reads a URI's host as the assembly name and its path as the resource path: folders become
    /// dots and spaces underscores, as the build names embedded resources. File and web URIs
    /// load as usual.
    /// </summary>
    private class EmbeddedResourceResolver : XmlUrlResolver
    {
        public override object GetEntity(Uri absoluteUri, string role, Type ofObjectToReturn)
        {
            if (absoluteUri.IsFile || absoluteUri.Scheme == Uri.UriSchemeHttp || absoluteUri.Scheme == Uri.UriSchemeHttps)
            {
                return base.GetEntity(absoluteUri, role, ofObjectToReturn);
            }

            var assembly = Assembly.Load(absoluteUri.Host);
            var path = Uri.UnescapeDataString(absoluteUri.AbsolutePath).TrimStart('/', '\\');
            var resourceName = assembly.GetName().Name + "." + path.Replace(" ", "_").Replace('\\', '.').Replace('/', '.');
            return assembly.GetManifestResourceStream(resourceName)
                   ?? throw new FileNotFoundException($"Resource \"{resourceName}\" is not embedded in {assembly.FullName}.", absoluteUri.ToString());
        }
    }
}
