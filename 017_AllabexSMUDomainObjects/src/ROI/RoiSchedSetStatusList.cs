/*
 * A list of RoiSchedSetStatus items usable as one Core.Data.IDomainObject, with only a
 * parameterless constructor.
 */
using System;
using System.Collections.Generic;
using Allabex.Core.Serialization.Json;

namespace Allabex.SMU.DomainObjects.ROI
{
    [Serializable]
    [JsonSerializable]
    public class RoiSchedSetStatusList : List<RoiSchedSetStatus>, Core.Data.IDomainObject { }
}
