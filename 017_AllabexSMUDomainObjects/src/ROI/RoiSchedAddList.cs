/*
 * A serializable list of RoiSchedAdd items that can be used as one Core.Data.IDomainObject; the
 * second constructor copies items from any sequence.
 */
using System;
using System.Collections.Generic;
using Allabex.Core.Serialization.Json;

namespace Allabex.SMU.DomainObjects.ROI
{
    [Serializable]
    [JsonSerializable]
    public class RoiSchedAddList : List<RoiSchedAdd>, Core.Data.IDomainObject
    {
        public RoiSchedAddList() : base() { }
        public RoiSchedAddList(IEnumerable<RoiSchedAdd> collection) : base(collection) { }
    }
}
