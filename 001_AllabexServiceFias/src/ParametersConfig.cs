using Allabex.ServiceFias.Options;

namespace Allabex.ServiceFias
{
    /// <summary>
    /// Static view of the service settings for the code that reads them without the container
    /// (controllers, DataProvider, the scheduler). The host sets Options at start.
    /// </summary>
    public static class ParametersConfig
    {
        public static ServiceFiasOptions Options { get; set; } = new ServiceFiasOptions();

        public static FormatOptions FiasConfig => Options.Fias;

        public static FormatOptions GarConfig => Options.Gar;

        /// <summary>
        /// 1 - ФИАС, 2 - ГАР, any other value - both.
        /// </summary>
        public static int SupportFormat => Options.SupportFormat;

        /// <summary>
        /// The look-up API answers only when this is on.
        /// </summary>
        public static bool OptionAPI => Options.OptionAPI;

        public static List<string> CodeRegions => Options.CodeRegionsList;

        public static long RegionId => Options.RegionId;
    }
}
