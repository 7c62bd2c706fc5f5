/*
 * Holds, as internal constants, the file names of the native GTK, ATK, GLib, GDK, GObject, Pango
 * and PangoCairo libraries. Code in this assembly can name each library through one constant.
 * Because they are constants, their values are fixed when compiled.
 */
namespace Allabex.Core.MonoControls.MonoDevelop 
{
    using Pango;

    public static class PangoUtil
    {
        internal const string LIBGTK = "libgtk-win32-2.0-0.dll";
        internal const string LIBATK = "libatk-1.0-0.dll";
        internal const string LIBGLIB = "libglib-2.0-0.dll";
        internal const string LIBGDK = "libgdk-win32-2.0-0.dll";
        internal const string LIBGOBJECT = "libgobject-2.0-0.dll";
        internal const string LIBPANGO = "libpango-1.0-0.dll";
        internal const string LIBPANGOCAIRO = "libpangocairo-1.0-0.dll";
    }
}
