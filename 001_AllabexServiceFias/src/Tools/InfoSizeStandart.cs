namespace Allabex.ServiceFias.Tools;

/// <summary>
/// Unit names for data sizes.
/// </summary>
public enum InfoSizeStandart
{
    /// <summary>
    /// ГОСТ 8.417: байт, Кбайт, Мбайт... with 1 Кбайт = 1024 байт.
    /// </summary>
    GOST
}
