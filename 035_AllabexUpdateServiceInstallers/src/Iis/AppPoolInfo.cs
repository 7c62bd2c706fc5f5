namespace Allabex.UpdateService.Installers.Iis
{
    /// <summary>
    /// An IIS application pool with the metabase properties the installer reads and sets;
    /// PipelineMode and Is32BitApp stay unset (null) where IIS has no such property.
    /// </summary>
    public class AppPoolInfo
    {
        public string Name { get; set; }

        public bool AutoStart { get; set; }

        public string DotNetVersion { get; set; }

        public int State { get; set; }

        public int IdentityType { get; set; }

        public int? PipelineMode { get; set; }

        public bool? Is32BitApp { get; set; }

        public override string ToString()
        {
            return Name;
        }
    }
}
