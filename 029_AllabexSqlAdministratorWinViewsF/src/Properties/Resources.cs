using System.Drawing;
using System.IO;
using System.Reflection;

namespace Allabex.SqlAdministrator.WinViews.Properties
{
    /// <summary>
    /// The images of the SQL administrator's windows, embedded beside this file (src/Properties).
    /// </summary>
    internal static class Resources
    {
        private static Stream Open(string name)
        {
            return typeof(Resources).Assembly.GetManifestResourceStream(typeof(Resources).Namespace + "." + name);
        }

        private static Bitmap Image(string name)
        {
            using (var stream = Open(name + ".png"))
                return new Bitmap(stream);
        }

        /// <summary>The program's icon (a database).</summary>
        internal static Icon ks_sql
        {
            get
            {
                using (var stream = Open("ks_sql.ico"))
                    return new Icon(stream);
            }
        }

        /// <summary>Mark all (a check mark).</summary>
        internal static Bitmap galka { get { return Image("galka"); } }

        /// <summary>Clear the marks (an empty box).</summary>
        internal static Bitmap unmark { get { return Image("unmark"); } }

        internal static Bitmap import { get { return Image("import"); } }

        internal static Bitmap save { get { return Image("save"); } }

        internal static Bitmap edit { get { return Image("edit"); } }
    }
}
