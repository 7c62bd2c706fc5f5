/*
 * Settable bag of grid parameters handed around as one object: column settings, a DataTable result
 * with a custom JSON converter, a few strings and a skip flag.
 */
using System.Collections.Generic;
using System.Data;
using Allabex.Core.Data;
using Allabex.Core.DomainObjects.OutcomeIdentifiers;
using Allabex.Core.DomainObjects.Settings;
using Allabex.Json.Converters.Dataset;
using Newtonsoft.Json;

namespace Allabex.WebNext.GZ.Models.GridImport
{
    public class GridPrintIdentifier
    {
        public List<GridSettingsBandColumn> col;

        [JsonConverter(typeof(JsonDataTableConverter))]
        [UncacheableProperty]
        public DataTable outcome { get; set; }

        public string settings { get; set; }
        public string objectCode { get; set; }
        public string alias { get; set; }
        public bool skipFirstRow { get; set; }

        /// <summary>
        /// Each entry is a loosely typed dictionary keyed by string, the same shape that
        /// UtilsGz.XTypeChar reads column information from.
        /// </summary>
        public List<Dictionary<string, object>> columns { get; set; }
    }
}
