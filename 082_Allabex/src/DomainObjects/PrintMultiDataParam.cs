using System;
using System.Collections.Generic;
using Allabex.DbClient;

namespace Allabex.Reports.DomainObjects
{
    /// <summary>
    /// One more database a report takes data from when printed from several databases.
    /// </summary>
    [Serializable]
    public class PrintMultiDataParam
    {
        public int UserId { get; set; }

        public string ObjCode { get; set; }

        public bool IsMaket { get; set; }

        public ConnectionSettings ConnectionSettings { get; set; }

        public string Caption { get; set; }

        public int VariantLink { get; set; }

        public string Xml { get; set; }

        /// <summary>
        /// Settings (code: value) the report takes in this database instead of its saved ones; null
        /// when it takes <see cref="Xml"/> as it is.
        /// </summary>
        public Dictionary<string, string> OvverideNastrs { get; set; }
    }
}
