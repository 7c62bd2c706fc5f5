namespace Allabex.UpdateService.Installers.Iis.Adsi
{
    /// <summary>
    /// http://msdn.microsoft.com/en-us/library/ee418986(v=vs.90).aspx
    /// </summary>
    public static class ManagedPipelineMode
    {
        /// <summary>
        /// The application pool runs in Integrated mode.
        /// </summary>
        public const int Integrated = 0;

        /// <summary>
        /// The application pool runs in Classic mode. 
        /// </summary>
        public const int Classic = 1;

    }
}
