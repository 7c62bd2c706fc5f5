using System.Diagnostics;
using System.Reflection;

namespace Allabex.WebNext.Core
{
    /// <summary>
    /// How the running program was built.
    /// </summary>
    public static class AppStatus
    {
        /// <summary>
        /// True when the program's assembly is a Debug build (built with the JIT optimizer
        /// disabled); Release builds give false.
        /// </summary>
        public static bool IsDebug()
        {
            var attribute = Assembly.GetEntryAssembly()?.GetCustomAttribute<DebuggableAttribute>();
            return attribute != null && attribute.IsJITOptimizerDisabled;
        }
    }
}
