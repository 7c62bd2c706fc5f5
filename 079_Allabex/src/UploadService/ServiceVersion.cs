namespace Allabex.UploadService
{
    /// <summary>
    /// Version of the running service: the version of this assembly.
    /// </summary>
    public sealed class ServiceVersion
    {
        public static readonly ServiceVersion Current = new ServiceVersion(typeof(ServiceVersion).Assembly.GetName().Version.ToString());

        private ServiceVersion(string version)
        {
            Version = version;
        }

        public string Version { get; }
    }
}
