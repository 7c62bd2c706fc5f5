/*
 * Starts the launcher executable under mono as a separate process, with HOME and the XDG
 * directories pointed at a fresh temporary folder. That folder is first seeded with a registry
 * value and a desktop shortcut. The test polls for the renamed shortcut and stops the process. It
 * then reads the server and database lists the launcher wrote under the config folder, and deletes
 * the temporary home whatever the outcome.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Threading;
using Xunit;

namespace Allabex.MonoViews.Tests
{
    // The budget launcher's (100) first start for a user: the budget application (061) imports the
    // servers and databases an older program left in the user's registry (Mono keeps it under
    // ~/.mono/registry) into the lists the login window offers, and renames the old desktop
    // shortcut. The start is not awaited past the login window.
    public class BudgetFirstStartTests
    {
        [Fact]
        public void FirstStartImportsTheOlderProgramsServersAndRenamesTheShortcut()
        {
            // The test output folder, with its trailing separator trimmed so that each Parent call
            // steps up one level.
            var bin = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory.TrimEnd(Path.DirectorySeparatorChar));
            // Five levels up is taken as the solution folder. The launcher's path reuses the
            // configuration folder name from the test's own output path.
            var exe = Path.Combine(bin.Parent.Parent.Parent.Parent.Parent.FullName, "100_AllabexBudgetMonoLauncher", "bin", bin.Parent.Name, "net48", "Allabex.Budget.Mono.Launcher.exe");
            // A unique folder per run keeps the launcher from seeing another run's files.
            var home = Path.Combine(Path.GetTempPath(), "first-start-" + Guid.NewGuid().ToString("N"));
            var key = Path.Combine(home, ".mono", "registry", "CurrentUser", "software", "allabex", "ad");
            Directory.CreateDirectory(key);
            Directory.CreateDirectory(Path.Combine(home, "Desktop"));
            // The stored value is the base64 of the text's bytes in code page 1251. It names
            // server srv1 and database db1, each entry ending in a NUL character.
            var usersIni = Convert.ToBase64String(Encoding.GetEncoding(1251).GetBytes("STORED_ASERVSsrv1\0STORED_ADATASdb1\0"));
            // Mono's file-based registry keeps a key's values in values.xml inside the key's
            // folder.
            File.WriteAllText(Path.Combine(key, "values.xml"), "<values><value name=\"users.ini\" type=\"string\">" + usersIni + "</value></values>");
            // The old shortcut's Exec points at the same executable.
            File.WriteAllText(Path.Combine(home, "Desktop", "Smart-Бюджет.desktop"), "[Desktop Entry]\nName=Smart-Бюджет\nExec=mono " + exe + "\n");
            var lists = Path.Combine(home, ".config", "Allabex", "Allabex.Budget.Mono.Launcher");
            var renamed = Path.Combine(home, "Desktop", "Smart - Бюджет.desktop");
            // Output and error are redirected and read asynchronously below, so a full pipe cannot
            // block the launcher.
            var start = new ProcessStartInfo("mono", "\"" + exe + "\"") { UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true };
            start.EnvironmentVariables["HOME"] = home;
            start.EnvironmentVariables["XDG_CONFIG_HOME"] = Path.Combine(home, ".config");
            start.EnvironmentVariables["XDG_DATA_HOME"] = Path.Combine(home, ".local", "share");
            try
            {
                using (var launcher = Process.Start(start))
                {
                    launcher.BeginOutputReadLine();
                    launcher.BeginErrorReadLine();
                    // the shortcut is renamed after the import
                    for (var i = 0; i < 600 && !File.Exists(renamed) && !launcher.HasExited; i++)
                        Thread.Sleep(100);
                    // The launcher stays open at the login window. A live process is killed once
                    // the rename appears, or after 600 waits of 100 ms each, 60 seconds in all.
                    if (!launcher.HasExited)
                        launcher.Kill();
                    // Waiting for the exit lets the lists be read and the folder deleted after the
                    // process has let go of them.
                    launcher.WaitForExit();
                }

                // Each imported name appears as a Name element in its own list file.
                Assert.Contains("<Name>srv1</Name>", File.ReadAllText(Path.Combine(lists, "LocalDbServers.xml")));
                Assert.Contains("<Name>db1</Name>", File.ReadAllText(Path.Combine(lists, "LocalDatabases.xml")));
                Assert.True(File.Exists(renamed));
            }
            finally
            {
                // Recursive delete removes the whole fake home, including the registry and the
                // lists.
                Directory.Delete(home, true);
            }
        }
    }
}
