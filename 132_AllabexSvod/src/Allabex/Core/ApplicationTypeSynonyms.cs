namespace Allabex.Core
{
    /// <summary>
    /// The other names the presenters give the application types (each the same type as the member it returns):
    /// the web service is the web host, the client the desktop application.
    /// </summary>
    public static class ApplicationTypeSynonyms
    {
        extension(ApplicationType)
        {
            public static ApplicationType WebService => ApplicationType.Web;
            public static ApplicationType Client => ApplicationType.Windows;
        }
    }
}
