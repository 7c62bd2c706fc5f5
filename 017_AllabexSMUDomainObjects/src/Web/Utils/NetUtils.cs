/*
 * Reads and writes the non-public useUnsafeHeaderParsing field of System.Net's internal
 * SettingsSectionInternal through reflection. Both methods walk the same chain: find the
 * System.Net assembly, resolve the internal type, get its static Section instance, then get the
 * instance field. They return false as soon as any link in the chain is missing, and in that case
 * the setting is left untouched.
 */
using System.Reflection;


namespace Allabex.SMU.DomainObjects.Web.Utils
{
    public static class NetUtils
    {
        // Gets the value of the System.Net.Configuration.SettingsSectionInternal's private field called "useUnsafeHeaderParsing".
        // <ref> https://stackoverflow.com/questions/1692078/enable-useunsafeheaderparsing-in-app-config </ref>
        public static bool GetUnsafeHeaderParsing20(out bool useUnsafeHeaderParsing)
        {
            // The public SettingsSection type is used only to locate the assembly that holds the
            // internal type.
            var netAssembly = Assembly.GetAssembly(typeof(System.Net.Configuration.SettingsSection));
            if (netAssembly != null)
            {
                var bindingFlags = BindingFlags.Static | BindingFlags.GetProperty | BindingFlags.NonPublic;

                var settingsSectionType = netAssembly.GetType("System.Net.Configuration.SettingsSectionInternal");
                if (settingsSectionType != null)
                {
                    // With Static and NonPublic flags, InvokeMember calls the static non-public
                    // Section getter. The null target and the empty argument array match a static
                    // property with no parameters.
                    var section = settingsSectionType.InvokeMember("Section", bindingFlags, null, null, new object[] { });

                    if (section != null)
                    {
                        // The field belongs to the Section instance, so Instance binding is needed
                        // rather than Static.
                        var fi = settingsSectionType.GetField("useUnsafeHeaderParsing", BindingFlags.Instance | BindingFlags.NonPublic);
                        if (fi != null)
                        {
                            useUnsafeHeaderParsing = (bool)fi.GetValue(section);

                            return true;
                        }
                    }
                }
            }

            // Any failed step returns false and also sets the out value to false. A caller can
            // only tell this apart from a real false by checking the return value.
            useUnsafeHeaderParsing = false;

            return false;
        }

        // Sets the value of the System.Net.Configuration.SettingsSectionInternal's private field called "useUnsafeHeaderParsing".
        // <ref> https://stackoverflow.com/questions/1692078/enable-useunsafeheaderparsing-in-app-config </ref>
        public static bool SetUnsafeHeaderParsing20(bool useUnsafeHeaderParsing)
        {
            var netAssembly = Assembly.GetAssembly(typeof(System.Net.Configuration.SettingsSection));
            if (netAssembly != null)
            {
                var bindingFlags = BindingFlags.Static | BindingFlags.GetProperty | BindingFlags.NonPublic;

                var settingsSectionType = netAssembly.GetType("System.Net.Configuration.SettingsSectionInternal");
                if (settingsSectionType != null)
                {
                    var section = settingsSectionType.InvokeMember("Section", bindingFlags, null, null, new object[] { });

                    if (section != null)
                    {
                        var fi = settingsSectionType.GetField("useUnsafeHeaderParsing", BindingFlags.Instance | BindingFlags.NonPublic);
                        if (fi != null)
                        {
                            // Writes into the object that Section returned, so the change stays in
                            // place until it is set again.
                            fi.SetValue(section, useUnsafeHeaderParsing);

                            return true;
                        }
                    }
                }
            }

            return false;
        }
    }
}
