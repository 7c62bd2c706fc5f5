using Allabex.ServiceFias.Data;

namespace Allabex.ServiceFias.Options;

/// <summary>
/// Settings of the service, section "ServiceFias" of the configuration.
/// </summary>
public class ServiceFiasOptions
{
    /// <summary>
    /// 1 - ФИАС, 2 - ГАР, any other value - both.
    /// </summary>
    public int SupportFormat { get; set; }

    /// <summary>
    /// The look-up API answers only when this is on.
    /// </summary>
    public bool OptionAPI { get; set; }

    /// <summary>
    /// Region codes to load, separated by commas; empty loads every region.
    /// </summary>
    public string CodeRegions { get; set; }

    public List<string> CodeRegionsList => string.IsNullOrWhiteSpace(CodeRegions)
        ? new List<string>()
        : CodeRegions.Split(',', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries).ToList();

    /// <summary>
    /// objectid of the default region; 0 - none.
    /// </summary>
    public long RegionId { get; set; }

    /// <summary>
    /// Unpack an archive before loading it; otherwise its files are read straight from the archive.
    /// </summary>
    public bool LoadingDataExtract { get; set; }

    /// <summary>
    /// Address of the update service that lists the published versions.
    /// </summary>
    public string NalogFiasServiceUrl { get; set; }

    /// <summary>
    /// API users: login and its hash made by HashManager.HashString.
    /// </summary>
    public Dictionary<string, string> Users { get; set; } = new Dictionary<string, string>();

    public FormatOptions Fias { get; set; } = new FormatOptions();

    public FormatOptions Gar { get; set; } = new FormatOptions();

    public FormatOptions GetFormatOptions(FiasType fiasType)
    {
        return fiasType switch
        {
            FiasType.Fias => Fias,
            FiasType.Gar => Gar,
            _ => throw new Exception($"Неожиданное значение [{fiasType}]")
        };
    }
}
