/*
 * Seeds two object codes and three document rows for two requests, links 7 and 8. Arguments wraps
 * positional values with the database settings, which is the form both adapter calls take. Signing
 * comes first, and the fetch for link 7 then shows the signature on the returned row.
 */
using System;
using System.Data;
using System.Linq;
using Allabex.Core.Data;
using Allabex.SMU.DomainObjects.Adapters.Edit.Smev;
using Xunit;

namespace Allabex.SMU.Tests
{
    // The documents of a request on PostgreSQL (BaseComeDocAdapter): signing one and reading the result documents.
    public class ComeDocTests
    {
        private static CommandArguments Arguments(SmuDb db, params object[] values) =>
            new CommandArguments(db.Settings) { Arguments = values };

        [Fact]
        public void SignsADocumentAndReadsOnlyTheRequestsResultDocuments()
        {
            using (var db = new SmuDb())
            {
                // Link 7 gets one COME_RESULT and one REFERENCE_COME_LAST_REQUEST document, and
                // link 8 gets one COME_RESULT.
                db.Run(db.Settings.DataBase, @"insert into dbo.sys_obj (code) values ('REFERENCE_COME_LAST_REQUEST'), ('COME_RESULT');
insert into dbo.r_come_doc (link_up, object, name, value) values
    (7, dbo.obj_id('COME_RESULT'), 'Ответ', '<a/>'), (7, dbo.obj_id('REFERENCE_COME_LAST_REQUEST'), 'Запрос', '<r/>'),
    (8, dbo.obj_id('COME_RESULT'), 'Ответ', '<b/>')");
                var adapter = BaseComeDocAdapter.Instanse;

                // The arguments are 1, the sign number "42" and the signer's name; the signature
                // is expected on the <a/> row, the first one inserted.
                adapter.SignDocument(Arguments(db, 1, "42", "Иванов И.И."));
                // Only link 7's COME_RESULT row comes back; the request row of the same link and
                // link 8's result are both left out.
                var table = adapter.GetComeDocument(Arguments(db, 7)).Data.Tables[0];

                var row = Assert.Single(table.Rows.Cast<DataRow>());
                Assert.Equal("<a/>", row["value"]);
                Assert.Equal("42", row["sign_number"]);
                Assert.Equal("Иванов И.И.", row["sign_name"]);
                // a new (unsaved) link has no stored document
                Assert.Throws<ArgumentException>(() => adapter.SignDocument(Arguments(db, 0, "1", "x")));
            }
        }
    }
}
