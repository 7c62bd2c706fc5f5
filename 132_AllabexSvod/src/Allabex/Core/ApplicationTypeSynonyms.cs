namespace Allabex.Core
{
    /// <summary>
    /// The other names the presenters give the application types (each the same type as the member it returns):
    /// the web service, the web application and the web client are the web host, the client the desktop application.
    /// </summary>
    public static class ApplicationTypeSynonyms
    {
        extension(ApplicationType)
        {
            public static ApplicationType WebService => ApplicationType.Web;
            public static ApplicationType Client => ApplicationType.Windows;
            public static ApplicationType WebApplication => ApplicationType.Web;
            public static ApplicationType WebClient => ApplicationType.Web;
        }
    }
}
