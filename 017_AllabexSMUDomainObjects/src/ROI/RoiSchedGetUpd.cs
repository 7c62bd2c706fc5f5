/*
 * Pairs an integer Link with a CadNum string; for Link 5 and CadNum "A", ToString gives "Link: 5,
 * CadNum: A".
 */
using Allabex.Core.Serialization.Json;
using System;

namespace Allabex.SMU.DomainObjects.ROI
{
    [Serializable]
    [JsonSerializable]
    public class RoiSchedGetUpd
    {
        public int Link { get; set; }
        public string CadNum { get; set; }

        public override string ToString()
        {
            return string.Format("Link: {0}, CadNum: {1}", Link, CadNum);
        }
    }
}
