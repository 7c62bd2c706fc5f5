using Allabex.ServiceFias.Data;

namespace Allabex.ServiceFias.Formats;

/// <summary>
/// Gives the format of a registry.
/// </summary>
public delegate IDataFormat DataFormatFactory(FiasType fiasType);
