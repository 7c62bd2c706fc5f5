using System;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Threading;
using Allabex.Smev.Sync.Service;
using Allabex.Smev.Sync.Service.Configuration;
using Xunit;

namespace Allabex.SMU.Tests
{
    public class SmevSyncServiceTests
    {
        [Fact]
        public void ServiceSettings_ReadsSmev3EntriesWithDefaults()
        {
            var file = Path.Combine(Path.GetTempPath(), "smevsync-" + Guid.NewGuid().ToString("N") + ".config");
            File.WriteAllText(file,
                "<configuration><configSections><section name='ServiceSettings' type='" + typeof(ServiceSettings).AssemblyQualifiedName + "'/></configSections>" +
                "<ServiceSettings><Smev3Settings><add dbConnectionStringName='main' enabled='true' consumerEnabled='true' consumerInterval='30'" +
                " providerEnabled='false' providerInterval='0' testEnv='true' prodEnv='false' processingEnabled='false' processingInterval='0'/></Smev3Settings></ServiceSettings></configuration>");
            try
            {
                var config = ConfigurationManager.OpenMappedExeConfiguration(new ExeConfigurationFileMap { ExeConfigFilename = file }, ConfigurationUserLevel.None);
                var settings = (ServiceSettings)config.GetSection(ServiceSettings.SectionName);

                var smev3 = settings.Smev3.Single();
                Assert.Equal("main", smev3.DbConnectionStringName);
                Assert.True(smev3.ConsumerEnabled);
                Assert.Equal(30, smev3.ConsumerInterval);
                Assert.True(smev3.MtomEnabled);
                Assert.Empty(settings.Smev2);
            }
            finally
            {
                File.Delete(file);
            }
        }

        [Fact]
        public void TimerAction_RunsNowThenAgainAfterInterval()
        {
            var runs = 0;
            using (var both = new CountdownEvent(2))
            using (var timer = new TimerAction(50, () => { Interlocked.Increment(ref runs); if (!both.IsSet) both.Signal(); }))
            {
                timer.BeginInvoke();
                Assert.True(both.Wait(5000));
                Assert.True(SpinWait.SpinUntil(() => timer.Enabled, 5000)); // the pass disables the timer while it runs
            }
            Assert.True(runs >= 2);
        }
    }
}
