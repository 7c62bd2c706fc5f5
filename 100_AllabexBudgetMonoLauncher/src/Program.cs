using System;
using Allabex.Budget.Mono2.Addin;
using Allabex.Core.DomainControllers;
using Allabex.Core.MonoViews.Forms;

namespace Allabex.Budget.Mono.Launcher
{
    /// <summary>
    /// Starts the desktop client: the budget application with its main window, or with the argument
    /// "test" the test application (no licence, no update check, its test view as the main window).
    /// </summary>
    internal static class Program
    {
        [STAThread]
        private static void Main(string[] args)
        {
            if (args.Length > 0 && args[0] == "test")
            {
                var test = SmartApplication.Create<TestViewApplication>();
                if (test.Init())
                    test.Run();
                return;
            }

            var application = SmartApplication.Create<BudgetMonoApplication>();
            if (application.Init())
                application.Run<MainForm>();
        }
    }
}
