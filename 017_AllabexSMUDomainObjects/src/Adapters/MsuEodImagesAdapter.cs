/*
 * Stores, lists, reads and deletes named text blobs in dbo.msu_eod_images, grouped by a row_id
 * Guid. Instance methods unpack CommandArguments and open a db client, then hand off to static
 * overloads, which callers that already hold a KsDbClient can also use. Writing decodes each entry
 * to text and splits it into chunks of up to 1M chars: the first chunk inserts the row and returns
 * its link, and later chunks append to the same column. Reading can narrow rows to given links,
 * staged with InsertSysLinks and joined through dbo.syslink under the same Guid parameter, and it
 * returns each blob compressed.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Text;
using Allabex.Core.Data;
using Allabex.Core.Data.Client;
using Allabex.SMU.DomainObjects.Data;
using Allabex.SMU.Utils.Extensions;
using Allabex.SMU.Utils.Utils;
using System.Linq;

namespace Allabex.SMU.DomainObjects.Adapters
{
    public class MsuEodImagesAdapter: CommandAdapter<MsuEodImagesAdapter>
    {
        /// <summary>
        /// Takes the row_id Guid as the first argument and deletes every row that has it.
        /// </summary>
        public EmptyResult MsuEodImagesDelete(CommandArguments arguments)
        {
            var guid = (Guid) arguments[0];
            using (var client = arguments.GetDbClient())
            {
                MsuEodImagesDelete(client, guid);
            }
            return EmptyResult.Result;
        }

        public static void MsuEodImagesDelete(KsDbClient client, Guid guid)
        {
            // Clearing parameters before and after the DELETE keeps other commands' parameters on
            // this client out of it, and keeps its RID out of later commands.
            client.ClearParameters();

            string refGuid;
            // AddParameter returns in refGuid the placeholder text for the Guid, which is spliced
            // into the SQL, so the value itself stays a bound parameter.
            client.AddParameter("RID", guid, out refGuid);

            var text =
                string.Format(
@"DELETE FROM dbo.msu_eod_images WHERE (row_id = {0})", refGuid);
            client.ExecuteNonQueryText(text);
            client.ClearParameters();
        }

        public ObjectResult<List<MsuEodImagesItem>> MsuEodImagesRead(CommandArguments arguments)
        {
            var guid = (Guid)arguments[0];
            // The second argument narrows the read to these links; null or an empty list reads
            // every row for the Guid.
            var links = (List<int>)arguments[1];

            using (var client = arguments.GetDbClient())
            {
                return (ObjectResult<List<MsuEodImagesItem>>)MsuEodImagesRead(client, guid, links);
            }

        }

        public static MsuEodImagesItem[] MsuEodImagesRead(KsDbClient client, Guid guid)
        {
            // Reads every row for the Guid, with no link filter, as an array.
            return MsuEodImagesRead(client, guid, null).ToArray();
        }

        public static List<MsuEodImagesItem> MsuEodImagesRead(KsDbClient client, Guid guid, List<int> links)
        {
            DbParameter paramGuid;

            string refGuid;
            paramGuid = client.AddParameter("RID", guid, out refGuid);

            // With links [5, 9], the join keeps only those two images and the list starts with
            // capacity 2. With null or no links, the join is left out and the capacity starts at
            // 100.
            var linkCount = (links != null) ? links.Count : 0;
            var hasLinks = (linkCount > 0);

            var joinPart = hasLinks ?
@"
inner join dbo.syslink(" + refGuid + @") as sl on (sl.link = eod.link)" : string.Empty;

            var text =
@"
select
     eod.link as link
    ,eod.name as name
    ,datalength(eod.eod_image) as data_size    
    ,eod.eod_image as data
from dbo.msu_eod_images as eod" + joinPart + @"
where (eod.row_id = " + refGuid + ")";
            var res = new List<MsuEodImagesItem>(hasLinks ? linkCount : 100);
            try
            {
                if (hasLinks)
                {
                    // Links are staged under the same Guid parameter that the dbo.syslink join
                    // reads, so this must run before the select.
                    client.InsertSysLinks(paramGuid, links);
                }
                // Sequential access needs the columns read in order 0 to 3, with the blob in
                // column 3 streamed last instead of loaded whole.
                using (var reader = client.ExecuteDataReaderText(CommandBehavior.SequentialAccess, text, 0))
                {
                    if (reader.HasRows)
                    {
                        var dataReader = reader;
                        while (reader.Read())
                        {
                            var id = reader.GetInt32(0);
                            var name = reader.GetString(1);
                            // data_size is the DATALENGTH of the stored value, not the length of
                            // the packed bytes kept in Data.
                            var dataSize = reader.GetValue(2).To<long>();

                            // The blob streams straight into CompressUtils.Pack, so Data holds the
                            // packed form, not the raw column bytes.
                            var data = CompressUtils.Pack(stream => dataReader.WriteBytesToStream(3, stream));
                            res.Add(new MsuEodImagesItem(id, name, data, dataSize));
                        }
                    }
                }
                return res;
            }
            finally
            {
                // Runs even when the read throws, removing links staged under this Guid; it runs
                // when none were inserted too.
                client.DeleteSysLinks(paramGuid);
            }

        }

        public MsuEodImagesInfo MsuEodImagesReadInfo(CommandArguments arguments)
        {
            var guid = (Guid)arguments[0];
            using (var client = arguments.GetDbClient())
            {
                return MsuEodImagesReadInfo(client, guid);
            }
        }

        /// <summary>
        /// Lists link, name and size for each row with the Guid, without fetching the blobs.
        /// </summary>
        private static MsuEodImagesInfo MsuEodImagesReadInfo(KsDbClient client, Guid guid)
        {
            string refGuid;
            client.AddParameter("RID", guid, out refGuid);

            var text =
@"SELECT link, name, datalength(eod_image) as data_size FROM dbo.msu_eod_images WHERE (row_id = " + refGuid + ")";

            var data = client.ExecuteDataSetText(text, 0);
            return GetMsuEodImagesInfo(guid, data);
        }

        private static MsuEodImagesInfo GetMsuEodImagesInfo(Guid guid, DataSet data)
        {
            var messages = GetEodImagesItemInfos(data);
            // TotalSize sums DataSize as a long: items of 3 and 5 bytes give 8, and no rows give a
            // total of 0 with Count 0.
            var totalSize = messages.Sum(itemInfo => itemInfo.DataSize);
            var info = new MsuEodImagesInfo
            {
                Guid = guid,
                Items = messages,
                Count = messages.Count,
                TotalSize = totalSize
            };
            return info;
        }

        private static List<MsuEodImagesItem> GetEodImagesItemInfos(DataSet data)
        {
            // Anything other than exactly one non-empty table yields an empty list instead of
            // null.
            if ((data == null) || (data.Tables.Count != 1) || (data.Tables[0].Rows.Count == 0))
            {
                return new List<MsuEodImagesItem>();
            }

            return data.Tables[0].Rows.Cast<DataRow>().Select<DataRow, MsuEodImagesItem>(GetEodImagesItemInfo).ToList();
        }

        private static MsuEodImagesItem GetEodImagesItemInfo(DataRow row)
        {
            var info = new MsuEodImagesItem
            {
                Id = row["link"].To<int>(),
                Name = row["name"].To<string>(),
                DataSize = row["data_size"].To<long>()
            };

            return info;
        }

        public EmptyResult MsuEodImagesWrite(CommandArguments arguments)
        {
            // The arguments are, in order, the object code, the entries, the row Guid and the text
            // encoding.
            var objCode = (string)arguments[0];
            var entries = (MsuEodImagesItem[])arguments[1];
            var guid = (Guid)arguments[2];
            var encoding = (Encoding)arguments[3];
            arguments.Arguments = null;

            using (var client = arguments.GetDbClient())
            {
                string refObjCode;
                client.AddParameter("ObjCode", objCode, out refObjCode);
                var text = "SELECT dbo.obj_id(" + refObjCode + ")";
                // obj_id turns the object code into the int stored in each row's [object] column;
                // a non-int result makes the cast throw.
                var objLink = (int)client.ExecuteScalarText(text);

                MsuEodImagesWrite(arguments, entries, objLink, guid, encoding);

                return EmptyResult.Result;
            }
        }

        private static void MsuEodImagesWrite(CommandArguments arguments, MsuEodImagesItem[] entries, int objLink, Guid guid, Encoding encoding)
        {
            var pObjLink = DataProvider.CreateParameter(arguments, "@ObjLink", objLink);
            var pGuid = DataProvider.CreateParameter(arguments, "@Guid", guid);

            // One 1M-char buffer is shared by every entry and chunk instead of being allocated per
            // write.
            var buffer = new char[1 * 1024 * 1024];
            using (var connection = DataProvider.GetOpenConnection(arguments))
            {
                foreach (var entry in entries)
                {
                    // Each entry's Data is set to null once it is written, so the caller's array
                    // no longer holds those bytes.
                    MsuEodImagesWrite(arguments, connection, pObjLink, pGuid, encoding, buffer,
                        entry.Name, entry.Data);
                    entry.Data = null;
                }
            }
        }

        private static void MsuEodImagesWrite(CommandArguments arguments, DbConnection connection,
            DbParameter pObjLink,
            DbParameter pGuid, Encoding encoding, char[] buffer, string name, byte[] bytes)
        {
            var pName = DataProvider.CreateParameter(arguments, "@Name", name);

            // The bytes are decoded with the given encoding and read in chunks up to the buffer
            // size; a 2.5M-char text gives chunks of 1M, 1M and 0.5M.
            using (var reader = bytes.GetStreamReader(encoding))
            {
                DbParameter pValue = null;
                DbParameter pLink = null;
                int readed;
                while ((readed = reader.Read(buffer, 0, buffer.Length)) > 0)
                {
                    pValue = DataProvider.CreateParameter(arguments, "@Value",
                        new string(buffer, 0, readed));
                    var sqlParameter = pValue as System.Data.SqlClient.SqlParameter;
                    if (sqlParameter != null)
                    {
                        // SQL Server parameters are typed Text to match the TEXTPTR and UPDATETEXT
                        // operations used for later chunks.
                        sqlParameter.SqlDbType = SqlDbType.Text;
                    }

                    // The first chunk inserts the row, and its link comes back through OUTPUT to
                    // serve as @Link for later chunks. Empty data reads no chunk, so no row is
                    // inserted for it.
                    if (pLink == null)
                    {
                        var res = DataProvider.ExecuteScalar(arguments, connection, CommandType.Text,
@"
INSERT INTO dbo.msu_eod_images ([object], name, eod_image, row_id)
OUTPUT inserted.link
VALUES (@ObjLink, @Name, @Value, @Guid)", pObjLink, pGuid, pName, pValue);
                        pLink = DataProvider.CreateParameter(arguments, "@Link", (int)res);
                    }
                    else
                    {
                        // Later chunks take the column's text pointer and run UPDATETEXT with a
                        // NULL offset and a delete length of 0, which appends @Value to the stored
                        // text.
                        DataProvider.ExecuteNonQuery(arguments, connection, CommandType.Text,
@"
DECLARE @ptrval VARBINARY(16)

SELECT @ptrval = TEXTPTR(eod_image)
FROM dbo.msu_eod_images
WHERE (link = @Link)

UPDATETEXT dbo.msu_eod_images.eod_image @ptrval NULL 0 @Value", pValue, pLink);
                    }
                }
            }
        }
    }
}
