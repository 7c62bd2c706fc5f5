namespace Allabex.UpdateService.Installers.Iis.Adsi
{
    /// <summary>
    /// http://msdn.microsoft.com/en-us/library/ms693395(v=vs.90).aspx 
    /// The AppIsolated property identifies the number of processes used to isolate the ASP.NET application.
    /// </summary>
    public static class AppIsolated
    {
        /// <summary>
        /// in-process (IIS 3.0 or 4.0)
        /// </summary>
        public const int IN_PROCESS = 0;

        /// <summary>
        /// out-of-process (pooled) (IIS 3.0 or 4.0),
        /// </summary>
        public const int OUT_OF_PROCESS = 1;

        /// <summary>
        /// pooled
        /// </summary>
        public const int POOLED_PROCESS = 2;

        /// <summary>
        /// The default value is 2. 
        /// </summary>
        public static readonly int DefaultValue = POOLED_PROCESS;


        /// <summary>
        /// The metabase property name, used when reading or writing this value by name.
        /// </summary>
        public const string ClassName = "AppIsolated";
    }
}
