using System.IO;

namespace Allabex.DWH2.Evaluation.Properties
{
    /// <summary>
    /// The expression editor's catalogues, embedded in the assembly: the functions and operators
    /// (Functions.xml) and the system constants (Constants.xml).
    /// </summary>
    internal static class Resources
    {
        internal static string Functions => Read("Functions.xml");

        internal static string Constants => Read("Constants.xml");

        private static string Read(string name)
        {
            var assembly = typeof(Resources).Assembly;
            using (var stream = assembly.GetManifestResourceStream("Allabex.DWH2.Evaluation.Properties." + name))
            using (var reader = new StreamReader(stream))
                return reader.ReadToEnd();
        }
    }
}
