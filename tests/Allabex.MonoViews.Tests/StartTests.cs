/*
 * Starts the framework's SmartApplication end to end through ProbeApplication. The test chooses
 * its configuration file, add-in registry and licensing switch, and sign-in, the main window and
 * the error dialog are replaced by fields the tests read. ProbeStartupExtension, found because the
 * assembly is declared an add-in, counts how often the host runs its InitModule. Tests in the
 * "start" collection run one after another and share one registry folder from
 * AddinRegistryFixture. Each StartTests instance has its own temporary config file, which Start
 * fills and Dispose deletes.
 */
using System;
using System.IO;
using Allabex.Core;
using Allabex.Core.Addins;
using Allabex.Core.Configuration;
using Allabex.Core.DomainControllers;
using Allabex.Core.Security;
using Mono.Addins;
using Xunit;

// The test assembly is an add-in of the framework, so the add-in host finds its start-up module.
[assembly: Addin("Allabex.MonoViews.Tests", "1.0")]
[assembly: AddinDependency("Allabex", "1.0")]

namespace Allabex.MonoViews.Tests
{
    [Extension]
    public class ProbeStartupExtension : StartupExtension
    {
        /// <summary>
        /// Static and never reset, so tests compare it with the value read before Init rather than
        /// with a fixed count.
        /// </summary>
        public static int InitModuleRuns;

        public override void InitModule()
        {
            InitModuleRuns++;
        }
    }

    public class ProbeContext : DesktopApplicationContext
    {
        public override ApplicationType ApplicationType
        {
            get { return ApplicationType.Windows; }
        }
    }

    public class ProbeApplication : SmartApplication<ProbeContext, SystemSettings, PlatformConfigSection>
    {
        public string ConfigPath;
        public string RegistryPath;
        public bool Licensed;
        public string Error;
        public bool MainFormRan;

        protected override string ConfigurationFile
        {
            get { return ConfigPath; }
        }

        protected override string AddinRegistryPath
        {
            get { return RegistryPath; }
        }

        protected override void OnInitApplicationContext()
        {
            // Copies the flag the test set before Init into the context, which decides whether Run
            // checks the licence.
            ApplicationContext.UseLicensing = Licensed;
        }

        protected override void Authenticate()
        {
            // Signs in without any prompt, so Run goes straight on to the licence check and the
            // main window.
            ApplicationState.IsAuthenticated = true;
        }

        protected override void RunMainForm<TMainForm>()
        {
            // Records that the main window would have run instead of opening one.
            MainFormRan = true;
        }

        protected override void ShowCriticalError(string message, string caption)
        {
            // Keeps the message for the assertions instead of showing a dialog; the caption is not
            // kept.
            Error = message;
        }
    }

    /// <summary>
    /// The add-in registry of the test run (the add-in manager starts once per process), deleted
    /// after the last test.
    /// </summary>
    public class AddinRegistryFixture : IDisposable
    {
        /// <summary>
        /// A new folder name per fixture, so one test run never picks up a registry left by
        /// another.
        /// </summary>
        public readonly string Path = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "allabex-addins-" + Guid.NewGuid().ToString("N"));

        public void Dispose()
        {
            if (Directory.Exists(Path))
                Directory.Delete(Path, true);
        }
    }

    [CollectionDefinition("start")]
    public class StartCollection : ICollectionFixture<AddinRegistryFixture>
    {
    }

    [Collection("start")]
    public class StartTests : IDisposable
    {
        /// <summary>
        /// GetTempFileName creates the file at once; Start overwrites it and Dispose deletes it
        /// after each test.
        /// </summary>
        private readonly string m_config = Path.GetTempFileName();
        private readonly AddinRegistryFixture m_registry;

        public StartTests(AddinRegistryFixture registry)
        {
            m_registry = registry;
        }

        public void Dispose()
        {
            File.Delete(m_config);
        }

        private ProbeApplication Start(string settings, bool licensed = false)
        {
            // Wraps the given XML in a configuration root, e.g. "<SystemSettings ... />" becomes
            // "<configuration><SystemSettings ... /></configuration>".
            File.WriteAllText(m_config, "<configuration>" + settings + "</configuration>");
            // The paths and the flag are set after Create and before the caller's Init, which
            // reads them.
            var application = SmartApplication.Create<ProbeApplication>();
            application.ConfigPath = m_config;
            application.RegistryPath = m_registry.Path;
            application.Licensed = licensed;
            return application;
        }

        [Fact]
        public void InitLoadsSettingsAndRunsTheAddinsInitModule()
        {
            // The count is taken first because the static counter carries runs from earlier tests.
            var runs = ProbeStartupExtension.InitModuleRuns;
            var application = Start("<SystemSettings UserApplicationName=\"Смарт-Бюджет\" />");

            Assert.True(application.Init());

            Assert.Equal("Смарт-Бюджет", CustomSettings<SystemSettings, PlatformConfigSection>.Config.UserApplicationName);
            Assert.Equal(runs + 1, ProbeStartupExtension.InitModuleRuns);
            Assert.Same(application.ApplicationContext, ApplicationContext.Current);
        }

        [Fact]
        public void UnknownSettingStopsInit()
        {
            var application = Start("<SystemSettings NoSuchSetting=\"1\" />");

            // An unknown attribute makes Init throw, not return false, and the message names the
            // setting.
            var ex = Assert.Throws<InvalidOperationException>(() => application.Init());
            Assert.Contains("NoSuchSetting", ex.Message);
        }

        [Fact]
        public void LicenceRefusalIsShownAndTheMainWindowDoesNotRun()
        {
            var url = LicenceClient.ServerUrl;
            // Port 1 on the loopback address is expected to refuse connections, which produces the
            // unreachable-server error; finally restores the real address.
            LicenceClient.ServerUrl = "http://127.0.0.1:1/licence";
            try
            {
                var application = Start("", licensed: true);
                Assert.True(application.Init());

                // Run does the licence check before the main window, so the refusal has to stop it
                // there.
                application.Run<object>();

                Assert.False(application.MainFormRan);
                Assert.StartsWith("Сервер лицензий http://127.0.0.1:1/licence недоступен", application.Error);
            }
            finally
            {
                LicenceClient.ServerUrl = url;
            }
        }

        [Fact]
        public void WithoutLicensingTheMainWindowRuns()
        {
            var application = Start("");
            Assert.True(application.Init());

            application.Run<object>();

            // With licensing off, Run reaches RunMainForm and ShowCriticalError is never called.
            Assert.True(application.MainFormRan);
            Assert.Null(application.Error);
        }
    }
}
