using System;

#pragma warning disable 1591

namespace Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.Extract_v02_Smev
{
    /// <summary>
    /// Decision requisites of the extract schemas (missing from the generated set; the set reads
    /// none of their members).
    /// </summary>
    public class TResolutionRequisitesV02
    {
        [Serializable]
        public class ResolutionRequisites
        {
        }
    }
}
