/*
 * Byte-backed enum of string trim choices; the default zero value is TrimAll.
 */
using System;

namespace Allabex.Smeta.DomainObjects.Utils
{
    [Serializable]
    public enum StringTrimMode : byte
    {
        TrimAll = 0,
        TrimStart = 1,
        TrimEnd = 2,
        NoTrim = 3
    }
}
