using System;

namespace Allabex.SMU.ROI.RealEstate
{
    /// <summary>
    /// Перечень типов объектов недвижимости
    /// </summary>
    [Flags]
    public enum REObjectType
    {
        /// <summary>
        /// Zero carries no bits, so a flag test against All always matches.
        /// </summary>
        All       = 0,
        Lands     = 1,
        Buildings = 2,
        Flats     = 4,
        OKS       = 8,
    }
}
