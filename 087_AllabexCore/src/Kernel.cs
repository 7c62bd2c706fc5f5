namespace Allabex.Core
{
    /// <summary>
    /// Facts about the running process.
    /// </summary>
    public static class Kernel
    {
        /// <summary>
        /// A debugger is attached to the application.
        /// </summary>
        public static bool IsDebugging
        {
            get { return System.Diagnostics.Debugger.IsAttached; }
        }
    }
}
