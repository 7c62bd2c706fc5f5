/*
 * With an argument, this entry point installs or uninstalls the service through the framework
 * installer, which runs WakeupInstaller. With no arguments, it hands a WakeupService to the
 * service control manager. The install and uninstall paths print any exception in red. They then
 * wait for Enter so the console output stays readable.
 */
using System;
using System.ServiceProcess;
using System.Configuration.Install;
using System.Diagnostics;

namespace Allabex.RemoteMessaging.Tools.Wakeup
{
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        static void Main(string[] args)
        {
            if (args.Length > 0)
            {
                // ProcessName has no extension, so ".exe" is appended to name the file that is
                // passed to the installer.
                string exeFile = Process.GetCurrentProcess().ProcessName + ".exe";
                
                // The argument is lowercased so that forms such as /I or /Install also match.
                switch (args[0].ToLower())
                {
                    case "/i": // Устанавливаем службу
                    case "/install":
                        try
                        {
                            Console.WriteLine(string.Format("Installing \"{0}\"...", WakeupService.NAME));
                            string[] cmdline = { exeFile };
                            // InstallHelper takes installutil-style arguments, and the file name
                            // alone means install.
                            ManagedInstallerClass.InstallHelper(cmdline);
                            Console.WriteLine("Install completed.");
                        }
                        catch (Exception e)
                        {
                            Console.ForegroundColor = ConsoleColor.Red;
                            Console.WriteLine(e);
                            Console.ResetColor();
                        }
                        finally
                        {
                            Console.WriteLine();
                            Console.WriteLine("Press [Enter] to exit...");
                            // This runs after both success and failure, so the output can be read
                            // before the window closes.
                            Console.ReadLine();
                        }
                        break;
                    
                    case "/u": // Удаляем службу
                    case "/uninstall":
                        try
                        {
                            Console.WriteLine(string.Format("Uninstalling \"{0}\"...", WakeupService.NAME));
                            // A leading /u makes the same helper uninstall instead of install.
                            string[] cmdline = { "/u", exeFile };
                            ManagedInstallerClass.InstallHelper(cmdline);
                            Console.WriteLine("Uninstall completed.");
                        }
                        catch (Exception e)
                        {
                            Console.ForegroundColor = ConsoleColor.Red;
                            Console.WriteLine(e);
                            Console.ResetColor();
                        }
                        finally
                        {
                            Console.WriteLine();
                            Console.WriteLine("Press [Enter] to exit...");
                            Console.ReadLine();
                        }
                        break;
                    
                    default: // и так сойдет :)
                        // Any other first argument only prints usage and installs nothing.
                        Console.WriteLine(exeFile + " [/[i]nstall] [/[u]ninstall]");
                        Console.ReadLine();
                        break;
                }
            }
            else // Запускаем как службу
            {
                // Run blocks while the service control manager drives OnStart and OnStop on this
                // instance.
                var service = new WakeupService();
                ServiceBase.Run(service);
            }
        }
    }
}
