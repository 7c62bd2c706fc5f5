/*
 * Reads, saves and rereads the ESIA certificate settings through TasksModuleAdapter on one SmuDb,
 * then checks the stored mode setting directly in dbo.sys_obj_settings.
 */
using Allabex.Core.Data;
using Allabex.SMU.DomainObjects.Adapters;
using Allabex.SMU.DomainObjects.Data.Smev;
using Xunit;

namespace Allabex.SMU.Tests
{
    // The user's ESIA personal-certificate settings on PostgreSQL: a first read sets the choice
    // mode to "always ask"; a saved certificate serial number is read back.
    public class PersonalCertificateNastrTests
    {
        [Fact]
        public void FirstReadSetsAlwaysAskAndSavedSerialIsReadBack()
        {
            using (var db = new SmuDb())
            {
                var adapter = TasksModuleAdapter.Instanse;

                // The first read happens before any save, so it is the one that finds no setting.
                // The save below changes only the serial number and leaves the mode at AlwaysAsk.
                var first = adapter.GetPersonalCertificateNastr(new CommandArguments(db.Settings) { Arguments = new object[] { "DOC_ESIA" } });
                adapter.SavePersonalCertificateNastr(new CommandArguments(db.Settings) { Arguments = new object[] { "DOC_ESIA", "0A1B" } });
                var second = adapter.GetPersonalCertificateNastr(new CommandArguments(db.Settings) { Arguments = new object[] { "DOC_ESIA" } });

                Assert.Equal(CertificateSelectType.AlwaysAsk, first.CertificateType);
                Assert.Null(first.CertificateSN);
                Assert.Equal(CertificateSelectType.AlwaysAsk, second.CertificateType);
                Assert.Equal("0A1B", second.CertificateSN);
                // The mode setting is kept for user_id 0, and the query's single scalar must match
                // this value text exactly.
                Assert.Equal("1#Всегда спрашивать#Запоминать выбранный",
                    db.Run(db.Settings.DataBase, "select value from dbo.sys_obj_settings where prop_code = 'NASTR_PERSONAL_CERT_SEL_TYPE' and user_id = 0"));
            }
        }
    }
}
