using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Allabex.Budget.DomainControllers.Models;
using Allabex.Budget.Mono2.Addin;
using Allabex.Core;
using Allabex.Core.Configuration;
using Allabex.Core.DomainControllers;
using Allabex.Core.DomainControllers.Tasks;
using Allabex.Core.DomainModels;
using Allabex.Core.DomainObjects;
using Allabex.Core.Security;
using Allabex.Meta.DomainControllers.Models.Dictionary;
using Xunit;

namespace Allabex.MonoViews.Tests
{
    [Collection("start")]
    public class BudgetApplicationTests
    {
        // 061's budget application with its settings file and add-in registry in the temp folder; the
        // sign-in is taken as done (it needs a database server), the critical error is kept, and OnInit
        // (the import of older programs' settings and the desktop shortcuts) is left out: it needs the
        // program's entry assembly, which xunit's application domain has not.
        private class TempBudgetApplication : BudgetMonoApplication
        {
            public string RegistryPath;
            public string Error;
            public bool MainFormRan;

            protected override string ConfigurationFile { get { return Path.Combine(Path.GetTempPath(), "no-such-" + Guid.NewGuid().ToString("N")); } }

            protected override string AddinRegistryPath { get { return RegistryPath; } }

            protected override void Authenticate() { ApplicationState.IsAuthenticated = true; }

            protected override void ShowCriticalError(string message, string caption) { Error = message; }

            protected override void RunMainForm<TMainForm>() { MainFormRan = true; }

            protected override bool OnInit() { return true; }
        }

        private readonly AddinRegistryFixture m_registry;

        public BudgetApplicationTests(AddinRegistryFixture registry)
        {
            m_registry = registry;
        }

        private TempBudgetApplication Init()
        {
            var application = SmartApplication.Create<TempBudgetApplication>();
            application.RegistryPath = m_registry.Path;
            Assert.True(application.Init());
            return application;
        }

        // The launcher's start: the budget application uses licensing, and the licence server's
        // stand-in (stubs/Licensing) refuses, so its reason is shown and the main window never runs.
        [Fact]
        public void BudgetApplicationShowsTheLicenceRefusalAndDoesNotStart()
        {
            var port = FreePort();
            var bin = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory.TrimEnd(Path.DirectorySeparatorChar));
            var dll = Path.Combine(bin.Parent.Parent.Parent.Parent.Parent.FullName, "stubs", "Licensing", "bin", bin.Parent.Name, "net10.0", "LicensingStub.dll");
            var url = LicenceClient.ServerUrl;
            using (var stub = Process.Start(new ProcessStartInfo("dotnet", string.Format("\"{0}\" --Port {1}", dll, port)) { UseShellExecute = false, RedirectStandardOutput = true }))
            {
                try
                {
                    for (var i = 0; ; i++)
                    {
                        try { using (new TcpClient("127.0.0.1", port)) break; }
                        catch (SocketException) when (i < 300) { Thread.Sleep(100); }
                    }
                    LicenceClient.ServerUrl = "http://127.0.0.1:" + port + "/licence";
                    var application = Init();
                    Assert.True(application.ApplicationContext.UseLicensing);

                    application.Run<object>();

                    Assert.False(application.MainFormRan);
                    Assert.Equal(string.Format("Лицензия на продукт {0} (версия {1}) не найдена: комплекс не активирован.",
                        (int)ApplicationContextState.ProjectNumbers.Budget, application.ApplicationContext.ApplicationVersion), application.Error);
                }
                finally
                {
                    LicenceClient.ServerUrl = url;
                    stub.Kill();
                    stub.WaitForExit();
                }
            }
        }

        // Init runs the budget add-in's module (its local dictionaries), the application's own
        // module registrations (checkers, ARM task), the budget project class model and the budget sign-in
        // model its login screen connects with.
        [Fact]
        public void InitRegistersTheBudgetModule()
        {
            var application = Init();

            Assert.Subset(new[] { typeof(LocalDictionaryAccountCorrOfk), typeof(LocalDictionaryBank), typeof(LocalDictionaryNote), typeof(LocalDictionaryKbkInc) }.ToHashSet(),
                LocalDictionaryManager.Dictionaries.Select(d => d.GetType()).ToHashSet());
            Assert.Contains(AppEnvironmentChechers.Items, c => c is ADAppEnvironmentChecher);
            Assert.Contains(ServerLoadDomainTasks.Items, t => t is ServerLoadBudgetDomainTasks);
            Assert.IsType<BudgetProjectClassModel>(SimpleModelProvider.ResolveModel<ProjectClassModel>(null));
            Assert.IsType<BudgetLoginModel>(((LoginPresenter)application.ResolveLoginPresenter()).Model);
        }

        // What the user saved last time (the login window's SaveConfiguration) is what the next start's
        // settings hold.
        [Fact]
        public void SavedSettingsAreLoadedAtTheNextStart()
        {
            var file = SystemSettings.ConfigurationFile;
            SystemSettings.ConfigurationFile = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".settings.xml");
            try
            {
                Init();
                CustomSettings<SystemSettings, PlatformConfigSection>.Config.Server = "saved-server";
                CustomSettings<SystemSettings, PlatformConfigSection>.Instance.SaveConfiguration();
                Init();
                Assert.Equal("saved-server", CustomSettings<SystemSettings, PlatformConfigSection>.Config.Server);
            }
            finally
            {
                File.Delete(SystemSettings.ConfigurationFile);
                SystemSettings.ConfigurationFile = file;
            }
        }

        private static int FreePort()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }
    }
}
