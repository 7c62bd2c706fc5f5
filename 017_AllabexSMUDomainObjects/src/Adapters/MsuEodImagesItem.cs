/*
 * One stored image: its link, name, data and size. The writer uses only Name and Data, which the
 * two-argument constructor sets; reads also fill Id and DataSize through the four-argument
 * constructor or initializers.
 */
using System;
using Allabex.SMU.Utils.Utils;

namespace Allabex.SMU.DomainObjects.Adapters
{
    [Serializable]
    public class MsuEodImagesItem
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public byte[] Data { get; set; }
        /// <summary>
        /// Size in the database as DATALENGTH reports it; read-back Data is compressed, so its
        /// length differs.
        /// </summary>
        public long DataSize { get; set; }

        public MsuEodImagesItem() {}

        public MsuEodImagesItem(string name, byte[] data)
        {
            Name = name;
            Data = data;
        }

        public MsuEodImagesItem(int id, string name, byte[] data, long dataSize)
        {
            Id = id;
            Name = name;
            Data = data;
            DataSize = dataSize;
        }

        public override string ToString()
        {
            var sizeStr = InfoSizeUtils.GetSizeStr(DataSize);
            var res = string.Format("Id: {0}, Name: {1}, DataSize: {2}", Id, Name, sizeStr);
            return res;
        }
    }
}
