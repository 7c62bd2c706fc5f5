using System.IO;
using Allabex.Budget.Mono2.Addin;
using Allabex.Core.DomainControllers;
using Allabex.Core.Views.Abstract;
using Xunit;

namespace Allabex.MonoViews.Tests
{
    [Collection("start")]
    public class TestApplicationTests
    {
        // Remembers the test view the application opens.
        private class SeenTestView : TestView
        {
            public static SeenTestView Last;

            public SeenTestView() { Last = this; }
        }

        // 061's test application with its settings file and add-in registry in the temp folder.
        private class TempTestViewApplication : TestViewApplication
        {
            public string ConfigPath;
            public string RegistryPath;

            protected override string ConfigurationFile { get { return ConfigPath; } }

            protected override string AddinRegistryPath { get { return RegistryPath; } }

            protected override void RegisterStartUpPresenters()
            {
                base.RegisterStartUpPresenters();
                ViewProvider.RegisterView<ITestView, SeenTestView>();
            }
        }

        private readonly AddinRegistryFixture m_registry;

        public TestApplicationTests(AddinRegistryFixture registry)
        {
            m_registry = registry;
        }

        // The launcher's "test" start: no licence, no update check, signed in at once, TestView opened.
        [Fact]
        public void TestApplicationRunsWithoutLicenceOrUpdatesAndOpensTestView()
        {
            var application = SmartApplication.Create<TempTestViewApplication>();
            application.ConfigPath = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            application.RegistryPath = m_registry.Path;
            Assert.True(application.Init());
            Assert.False(application.ApplicationContext.UseLicensing);

            SeenTestView.Last = null;
            var shown = false;
            var tries = 0;
            GLib.Timeout.Add(500, () =>
            {
                if (SeenTestView.Last == null && ++tries < 60) return true; // the window comes up late on a slow machine
                shown = SeenTestView.Last != null && SeenTestView.Last.Visible;
                SeenTestView.Last.Close();
                return false;
            });
            // Runs the main loop until the test view closes.
            application.Run();

            Assert.True(shown);
            Assert.Null(application.AppUpdate);
            File.Delete(application.ConfigPath);
        }
    }
}
