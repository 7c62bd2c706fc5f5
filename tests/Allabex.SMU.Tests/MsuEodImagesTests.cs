/*
 * Seeds two attachments under one row_id with raw SQL, then reads them through MsuEodImagesAdapter
 * with no link filter and with a one-link filter. It checks the stored size and content, and
 * finally deletes every attachment of that row_id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Allabex.Core.Data;
using Allabex.SMU.DomainObjects.Adapters;
using Allabex.SMU.Utils.Utils;
using Npgsql;
using Xunit;

namespace Allabex.SMU.Tests
{
    // The attachment store of a request on PostgreSQL, through the adapter's command entry points.
    public class MsuEodImagesTests
    {
        private static CommandArguments Arguments(SmuDb db, params object[] values) =>
            new CommandArguments(db.Settings) { Arguments = values };

        [Fact]
        public void ReadsFilteredByLinksAndDeletesTheRequestsAttachments()
        {
            using (var db = new SmuDb())
            {
                var guid = Guid.NewGuid();
                // Both rows get the same guid as row_id. returning link yields the new row's key,
                // which db.Run hands back as its scalar result.
                var insert = "insert into dbo.msu_eod_images (name, eod_image, row_id) values (@n, @d, @g) returning link";
                var first = (int)db.Run(db.Settings.DataBase, insert, new NpgsqlParameter("n", "a.xml"),
                    new NpgsqlParameter("d", Encoding.UTF8.GetBytes("<a/>")), new NpgsqlParameter("g", guid));
                db.Run(db.Settings.DataBase, insert, new NpgsqlParameter("n", "b.xml"),
                    new NpgsqlParameter("d", Encoding.UTF8.GetBytes("<bb/>")), new NpgsqlParameter("g", guid));
                var adapter = MsuEodImagesAdapter.Instanse;

                // A null link list reads every attachment of the guid; a list keeps only the links
                // in it.
                var all = adapter.MsuEodImagesRead(Arguments(db, guid, null)).Result;
                var only = adapter.MsuEodImagesRead(Arguments(db, guid, new List<int> { first })).Result;

                Assert.Equal(new[] { "a.xml", "b.xml" }, all.Select(i => i.Name).OrderBy(n => n));
                var item = Assert.Single(only);
                // DataSize 4 is the byte length of the UTF-8 text <a/>.
                Assert.Equal(4, item.DataSize);
                Assert.Equal("<a/>", item.Data.UnpackToString());
                // the links handed to the query are removed afterwards
                Assert.Equal(0L, db.Run(db.Settings.DataBase, "select count(*) from dbo.sys_links"));

                // Delete takes only the guid and removes both rows, so the unfiltered read after
                // it is empty.
                adapter.MsuEodImagesDelete(Arguments(db, guid));
                Assert.Empty(adapter.MsuEodImagesRead(Arguments(db, guid, null)).Result);
            }
        }
    }
}
