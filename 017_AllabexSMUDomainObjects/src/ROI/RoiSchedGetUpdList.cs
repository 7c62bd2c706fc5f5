/*
 * Wraps RoiSchedGetUpd entries as one Core.Data.IDomainObject, so a batch can pass as one
 * serializable object; the collection constructor copies the given items.
 */
using System;
using System.Collections.Generic;
using Allabex.Core.Serialization.Json;

namespace Allabex.SMU.DomainObjects.ROI
{
    [Serializable]
    [JsonSerializable]
    public class RoiSchedGetUpdList : List<RoiSchedGetUpd>, Core.Data.IDomainObject
    {
        public RoiSchedGetUpdList() : base() { }
        public RoiSchedGetUpdList(IEnumerable<RoiSchedGetUpd> collection) : base(collection) { }
    }
}
