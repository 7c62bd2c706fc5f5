/*
 * Holds a Link number, a one-byte Status value from 0 to 255 and a Comment string.
 */
using Allabex.Core.Serialization.Json;
using System;

namespace Allabex.SMU.DomainObjects.ROI
{
    [Serializable]
    [JsonSerializable]
    public class RoiSchedSetStatus
    {
        public int Link { get; set; }
        public byte Status { get; set; }
        public string Comment { get; set; }
    }
}
