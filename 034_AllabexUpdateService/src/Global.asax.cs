/*
 * Hosts the update service inside ASP.NET. The static constructor sets up a file logger and
 * handles unobserved task exceptions, and Application_Start registers the MVC pieces, then
 * creates, configures and publishes the service through the DefaultInstance properties. After each
 * request, an unauthorized result is rewritten into a bare 401, with a Basic challenge when the
 * settings ask for one. A change to the service's configuration file logs a message and shuts the
 * application down, so the next start reads the new settings; Application_End stops the service.
 */
using System;
using System.Web;
using System.Web.Routing;
using System.Web.Mvc;
using System.Security.Principal;
using Allabex.UpdateService.Logging;
using System.Threading.Tasks;
using System.Web.Hosting;
using Allabex.UpdateService.Configuration;
using System.IO;
using System.Text;

namespace Allabex.UpdateService
{
    public class WebApplication : HttpApplication
    {
        private static ILogger logger;

        static WebApplication()
        {
            var nlog = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "NLog.config");
            if (File.Exists(nlog))
            {
                logger = FileLogger.CreateLogger();
            }
            else
            {
                var logFileName = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "App_Data", "LOGS", "updateservice.log");
                logger = FileLogger.CreateLogger(logFileName, FileLogger.LayoutPattern);
            }

            // Each inner exception of a faulted task that nobody observed is logged, then marked
            // observed so the runtime's unobserved-exception policy does not escalate it.
            TaskScheduler.UnobservedTaskException += (s, e) =>
            {
                foreach (Exception exception in e.Exception.InnerExceptions)
                {
                    LogError(exception);
                }
                e.SetObserved();
            };
        }

        private void Application_Start()
        {
            // An 80-character dash line separates start-ups in the log.
            LogInfo("".PadRight(80, '-'));
            LogInfo("Запуск сервиса:" + Environment.NewLine + ApplicationInfo());

            MvcHandler.DisableMvcResponseHeader = true;
            RegisterViewEngines(ViewEngines.Engines);
            RegisterGlobalFilters(GlobalFilters.Filters);
            RegisterRoutes(RouteTable.Routes);

            try
            {
                UpdateService updateService = new UpdateService();
                UpdateService.DefaultInstance = updateService;
                AdminManager.DefaultInstance = new AdminManager(updateService);

                // The file is given with a leading "~/", which ConfigFileSettings strips; the
                // cache wraps this application's ASP.NET cache.
                updateService.BeginConfiguration(new ConfigFileSettings("~/updateservice.config"))
                    .DefineLogger(logger)
                    .DefineCache(new Caching.ServiceWebCache(this.Context.Cache))
                .EndConfigure();

                // Subscribed before Start, so from here on any file change leads to the shutdown
                // in settings_Changed.
                updateService.Settings.Changed += new EventHandler<ServiceSettingsChangedEventArgs>(settings_Changed);
                updateService.Start();
            }
            catch (Exception error)
            {
                LogError(error);
                // Rethrown after logging so a failed start is not hidden.
                throw;
            }
        }

        private void Application_BeginRequest()
        {
        }

        private void Application_EndRequest()
        {
            UpdateService updateService = UpdateService.DefaultInstance;

            if (updateService != null)
            {
                // The response is rebuilt from scratch: content and any redirect are dropped, and
                // IIS is asked not to replace the 401 with its own error page.
                if (Context.IsRequestUnauthorized())
                {
                    Response.ClearContent();
                    Response.RedirectLocation = null;
                    Response.TrySkipIisCustomErrors = true;
                    Response.StatusCode = 401;
                    if (updateService.Settings.AuthorizationBasic)
                    {
                        // The challenge makes clients resend with Basic credentials; only browser
                        // requests also get a short text body.
                        Response.AppendHeader("WWW-Authenticate", @"Basic realm=UserName:Password");
                        if (Request.IsBrowserRequest())
                            Response.Write("(401) Unauthorized.");
                    }
                }
            }
        }

        private void Application_Error()
        {
            LogError(Context.Error);
        }

        private void Application_End()
        {
            UpdateService updateService = UpdateService.DefaultInstance;
            if (updateService != null)
                updateService.Stop();

            // ShutdownReason tells whether a settings change or the host ended the application.
            LogInfo(string.Format("Остановка сервиса: {0}.", HostingEnvironment.ShutdownReason));
        }

        private void ApplicationShutdown()
        {
            // Starts an orderly shutdown of this application domain; ASP.NET starts a new one on
            // the next request, which runs Application_Start again.
            HostingEnvironment.InitiateShutdown();
        }

        private string ApplicationInfo()
        {
            StringBuilder applicationInfo = new StringBuilder().
                  AppendFormat("\tMachineName             : {0}", Environment.MachineName).AppendLine().
                  AppendFormat("\tApplicationID           : {0}", HostingEnvironment.ApplicationID).AppendLine().
                  AppendFormat("\tServiceVersion          : {0}", ServiceVersion.Current).AppendLine().
                  AppendFormat("\tVirtualPath             : {0}", HostingEnvironment.ApplicationVirtualPath).AppendLine().
                  AppendFormat("\tPhysicalPath            : {0}", HostingEnvironment.ApplicationPhysicalPath).AppendLine().
                  AppendFormat("\tSiteName                : {0}", HostingEnvironment.SiteName).AppendLine().
                  AppendFormat("\tIdentity                : {0}", WindowsIdentity.GetCurrent().Name).AppendLine().
                  AppendFormat("\tClrInstallDir           : {0}", HttpRuntime.ClrInstallDirectory).AppendLine().
                  AppendFormat("\tCodegenDir              : {0}", HttpRuntime.CodegenDir).AppendLine().
                  AppendFormat("\tUsingIntegratedPipeline : {0}", HttpRuntime.UsingIntegratedPipeline);
            return applicationInfo.ToString();
        }

        private void RegisterViewEngines(ViewEngineCollection engines)
        {
            // Only the Razor engine remains, so views are looked up in one format.
            engines.Clear();
            engines.Add(new RazorViewEngine());
        }

        private void RegisterGlobalFilters(GlobalFilterCollection filters)
        {
            filters.Add(new HandleErrorAttribute());
        }

        private void RegisterRoutes(RouteCollection routes)
        {
            routes.IgnoreRoute("favicon.ico");
            routes.IgnoreRoute("{resource}.axd/{*pathInfo}");

            ServiceRouter.RegisterEndpoints(routes);
        }

        private void settings_Changed(object sender, ServiceSettingsChangedEventArgs e)
        {
            LogInfo(e.Message);
            // The loaded settings are never reloaded in place, so a restart is how a change takes
            // effect.
            ApplicationShutdown();
        }

        /// <summary>
        /// These helpers use the logger set by the static constructor.
        /// </summary>
        private static void LogTrace(string text)
        {
            logger.LogTrace(text);
        }

        private static void LogInfo(string text)
        {
            logger.LogInfo(text);
        }

        private static void LogError(Exception error)
        {
            logger.LogError(error);
        }

        private static void LogError(string text, Exception error)
        {
            logger.LogError(text, error);
        }

    }
}
