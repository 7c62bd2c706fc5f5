using System;

#pragma warning disable 1591

namespace Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.Extract_v02_Smev
{
    /// <summary>
    /// Base parameter types of the extract schemas (missing from the generated set; the set reads
    /// none of their members).
    /// </summary>
    public class TBaseParametrsV02
    {
        [Serializable]
        public class BaseParameters
        {
        }
    }
}
