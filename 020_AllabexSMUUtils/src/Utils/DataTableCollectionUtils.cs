/*
 * Returns the tables from startIndex to the end of the collection as the same DataTable instances.
 * A startIndex at or past Count gives an empty array.
 */
using System.Collections.Generic;
using System.Data;

namespace Allabex.SMU.Utils.Utils
{
    public static class DataTableCollectionUtils
    {
        public static DataTable[] Copy(this DataTableCollection tableCollection, int startIndex)
        {
            var dataTables = new DataTable[tableCollection.Count];
            tableCollection.CopyTo(dataTables, 0);
            var dataTableList = new List<DataTable>();
            for (var i = startIndex; i < dataTables.Length; i++)
            {
                dataTableList.Add(dataTables[i]);
            }

            return dataTableList.ToArray();
        }
    }
}
