/*
 * Summary of the images stored under one Guid, built by MsuEodImagesAdapter with Count and
 * TotalSize derived from Items. ToString formats TotalSize through InfoSizeUtils.GetSizeStr.
 */
using System;
using System.Collections.Generic;
using Allabex.SMU.Utils.Utils;

namespace Allabex.SMU.DomainObjects.Adapters
{
    [Serializable]
    public class MsuEodImagesInfo
    {
        public Guid Guid { get; set; }
        public int Count { get; set; }
        public long TotalSize { get; set; }
        public List<MsuEodImagesItem> Items { get; set; }

        public override string ToString()
        {
            var sizeStr = InfoSizeUtils.GetSizeStr(TotalSize);
            var res = string.Format("Guid: {0}, Count: {1}, TotalSize: {2}", Guid, Count, sizeStr);
            return res;
        }
    }
}
