using System;

#pragma warning disable 1591

namespace Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.Extract_v02_Smev
{
    /// <summary>
    /// Document requisites of the extract schemas (missing from the generated set; the set reads
    /// none of their members).
    /// </summary>
    public class TDocumentRequisitesV02
    {
        [Serializable]
        public class DocumentRequisites
        {
        }
    }
}
