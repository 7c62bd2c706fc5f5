namespace Allabex.SMU.Utils.Utils
{
    /// <summary>
    /// Стандарт единицы измерения информации.
    /// </summary>
    public enum InfoSizeStandart
    {
        /// <summary>ГОСТ 8.417: байт, Кбайт, Мбайт... с основанием 1024.</summary>
        GOST,
        /// <summary>СИ: kB, MB... с основанием 1000.</summary>
        SI,
        /// <summary>МЭК: KiB, MiB... с основанием 1024.</summary>
        IEC
    }
}
