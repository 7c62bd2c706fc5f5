/*
 * Toolbar outcome carrying a text, an optional current data group number and a group count;
 * CurrentDataGroup may be null.
 */
using System;
using Allabex.Core.Data;
using Allabex.Core.Serialization.Json;

namespace Allabex.SMEV.DomainObjects.Outcomes.Toolbars
{
    [JsonSerializable]
    [Serializable]
    public class DataGroupToolbarOutcome : IOutcome
    {
        public string TextDataGroup { get; set; }

        public int? CurrentDataGroup { get; set; }

        public int DataGroupCount { get; set; }
    }
}
