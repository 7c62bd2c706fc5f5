namespace Allabex.UpdateService.Installers.Iis.Adsi
{
    /// <summary>
    /// http://msdn.microsoft.com/en-us/library/ee418986(v=vs.90).aspx
    /// </summary>
    public static class ManagedRuntimeVersion
    {
        /// <summary>
        /// ASP.NET 2 runs the ASP.NET ISAPI DLLs that are in the Aspnet2 subdirectory
        /// </summary>
        /// <remarks>
        /// This can be used in version 6.0 of IIS
        /// </remarks>
        public const string v20 = "v2.0";

        /// <summary>
        /// Written to ManagedRuntimeVersion to bind a pool to the .NET 4 runtime.
        /// </summary>
        public const string v40 = "v4.0";
    }
}
