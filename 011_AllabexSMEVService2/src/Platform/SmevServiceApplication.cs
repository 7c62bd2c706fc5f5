/*
 * Concrete SMEV application. Create builds the singleton and its context, and the context then
 * sets up the configuration file. The static path properties go through Instance, so they need
 * Create to have run first.
 */
namespace Allabex.SMEV.Service2.Platform
{
    public class SmevServiceApplication : ServiceApplicationContext <SmevServiceApplication, SmevServiceContext> 
    {
        public string ConfigurationFile => AppContext.ConfigurationFile;

        public static SmevServiceApplication Create()
        {
            var app = Create<SmevServiceApplication>();
            app.InitAppContext();

            return app;
        }

        public override void InitAppContext() {
            // Must run first, because AppContext stays unset until the base call assigns it.
            base.InitAppContext();
            AppContext.ConfigureConfigurationFile();
        }
        
        public static string ApplicationDataPath => Instance.AppContext.ApplicationDataPath;
        public static string ApplicationTempPath => Instance.AppContext.ApplicationTempPath;
        
    }
}
