using System;
using System.Collections.Generic;

namespace Allabex.Reports.DomainObjects
{
    /// <summary>
    /// What an operation of the print service on a summary's rows did: the object and the links of the
    /// documents it closed or made.
    /// </summary>
    [Serializable]
    public class SvodPrintParameters
    {
        public string ObjCode { get; set; }

        public List<string> Links { get; set; } = new List<string>();
    }
}
