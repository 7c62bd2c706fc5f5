/*
 * Carries one CadNum value; ToString renders it as "CadNum: " plus the value, which is empty for
 * null.
 */
using Allabex.Core.Serialization.Json;
using System;

namespace Allabex.SMU.DomainObjects.ROI
{
    [Serializable]
    [JsonSerializable]
    public class RoiSchedAdd
    {
        public string CadNum { get; set; }

        public override string ToString()
        {
            return "CadNum: " + CadNum;
        }
    }
}
