/*
 * Runs the budget application's Help command end to end without a real browser. The constructor
 * puts a fake xdg-open first on PATH. The test then starts the application and its main window,
 * executes Help, polls for the file the fake opener writes, and compares its content with the help
 * page beside the test binaries. Dispose restores PATH, deletes the temporary folder and removes
 * only the profile files that appeared during the test.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using Allabex.Budget.Mono2.Addin;
using Allabex.Core.DomainControllers;
using Allabex.Core.MonoControls;
using Allabex.Core.MonoViews.Forms;
using Allabex.Core.MonoViews.Tasks;
using Allabex.Core.Personalization;
using Allabex.Core.Tasks;
using Xunit;

namespace Allabex.MonoViews.Tests
{
    /// <summary>
    /// The registry fixture taken by the constructor comes from this collection, since the class
    /// declares no class fixture of its own.
    /// </summary>
    [Collection("start")]
    public class HelpTaskTests : IDisposable
    {
        // The desktop's opener (xdg-open) is replaced by a script that writes down what it was asked to open.
        private readonly string m_dir = Path.Combine(Path.GetTempPath(), "allabex-help-" + Guid.NewGuid().ToString("N"));
        private readonly string m_path = Environment.GetEnvironmentVariable("PATH");
        /// <summary>
        /// Field initializers run before the constructor body, so this snapshot predates anything
        /// the test writes; Dispose deletes only files missing from it.
        /// </summary>
        private readonly string[] m_profiles = ListProfiles();
        private readonly AddinRegistryFixture m_registry;

        private class HelpBudgetApplication : BudgetMonoApplication
        {
            public string RegistryPath;
            /// <summary>
            /// A fresh, nonexistent path on every read, so the application never loads a real
            /// configuration file.
            /// </summary>
            protected override string ConfigurationFile { get { return Path.Combine(Path.GetTempPath(), "no-such-" + Guid.NewGuid().ToString("N")); } }
            protected override string AddinRegistryPath { get { return RegistryPath; } }
            protected override bool OnInit() { return true; }
        }

        public HelpTaskTests(AddinRegistryFixture registry)
        {
            m_registry = registry;
            Directory.CreateDirectory(m_dir);
            var script = Path.Combine(m_dir, "xdg-open");
            // The script writes its first argument to a temporary file and then renames it, so the
            // poll below never reads a half-written result.
            File.WriteAllText(script, "#!/bin/sh\nprintf '%s' \"$1\" > \"" + m_dir + "/opened.tmp\" && mv \"" + m_dir + "/opened.tmp\" \"" + m_dir + "/opened\"\n");
            using (var chmod = System.Diagnostics.Process.Start("chmod", "+x \"" + script + "\""))
                chmod.WaitForExit();
            // Prepending the folder makes the test's script win the PATH lookup over the system
            // opener.
            Environment.SetEnvironmentVariable("PATH", m_dir + ":" + m_path);
        }

        private static string[] ListProfiles()
        {
            var path = Profile<object>.ProfilePath;
            return Directory.Exists(path) ? Directory.GetFiles(path) : new string[0];
        }

        public void Dispose()
        {
            Environment.SetEnvironmentVariable("PATH", m_path);
            Directory.Delete(m_dir, true);
            foreach (var file in ListProfiles().Except(m_profiles))
                File.Delete(file);
        }

        // The main menu's Help opens the help page shipped beside the program, which the budget
        // application's start names and binds to its main window.
        [Fact]
        public void HelpOpensTheHelpPageBesideTheProgram()
        {
            var application = SmartApplication.Create<HelpBudgetApplication>();
            application.RegistryPath = m_registry.Path;
            Assert.True(application.Init());
            Application.Init();
            var form = new MainForm();
            application.InitMainForm(form);
            TaskProvider.RegisterTasks(typeof(MainMenuTasks).Assembly);
            try
            {
                TaskProvider.Execute(Commands.Help);

                var opened = Path.Combine(m_dir, "opened");
                // Polls up to 300 times at 100 ms, about 30 seconds in all, because the opener
                // runs in another process.
                for (var i = 0; i < 300 && !File.Exists(opened); i++)
                    Thread.Sleep(100);
                var page = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "help.html");
                Assert.Equal(page, File.ReadAllText(opened));
                Assert.Contains("<title>Справка</title>", File.ReadAllText(page));
            }
            finally
            {
                form.Close();
            }
        }
    }
}
