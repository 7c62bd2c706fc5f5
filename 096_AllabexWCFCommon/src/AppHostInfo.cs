using System;
using System.Diagnostics;
using System.Reflection;

namespace Allabex.WCF.Common
{
    /// <summary>
    /// The running program: its executable and the product, company, title and version that
    /// its entry assembly declares.
    /// </summary>
    public static class AppHostInfo
    {
        private static Assembly HostAssembly
        {
            get { return Assembly.GetEntryAssembly() ?? Assembly.GetCallingAssembly(); }
        }

        public static string ExecutableFile
        {
            get
            {
                // Under Mono the process is the runtime, so without an entry assembly (another
                // application domain) the program is the first command-line argument.
                Assembly entry = Assembly.GetEntryAssembly();
                return entry != null ? entry.Location : System.IO.Path.GetFullPath(Environment.GetCommandLineArgs()[0]);
            }
        }

        public static string ProductName
        {
            get
            {
                var attribute = (AssemblyProductAttribute)Attribute.GetCustomAttribute(HostAssembly, typeof(AssemblyProductAttribute));
                return attribute != null && !string.IsNullOrEmpty(attribute.Product) ? attribute.Product : HostAssembly.GetName().Name;
            }
        }

        public static string AppCompany
        {
            get
            {
                var attribute = (AssemblyCompanyAttribute)Attribute.GetCustomAttribute(HostAssembly, typeof(AssemblyCompanyAttribute));
                return attribute != null ? attribute.Company : string.Empty;
            }
        }

        public static string AppTitle
        {
            get
            {
                var attribute = (AssemblyTitleAttribute)Attribute.GetCustomAttribute(HostAssembly, typeof(AssemblyTitleAttribute));
                return attribute != null && !string.IsNullOrEmpty(attribute.Title) ? attribute.Title : HostAssembly.GetName().Name;
            }
        }

        /// <summary>
        /// The file version of the executable ("1.2.3.4").
        /// </summary>
        public static string ExeVersion
        {
            get { return FileVersionInfo.GetVersionInfo(ExecutableFile).FileVersion; }
        }
    }
}
