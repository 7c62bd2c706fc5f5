using Microsoft.AspNetCore.Builder;
using Microsoft.Extensions.Configuration;

namespace Allabex.WebNext.Core.WebStartup;

/// <summary>
/// The request pipeline of the web host: the error answer of the web core, forwarded headers (with the "ServiceSettings" section),
/// compression and caching of answers, static files, the request culture, routing, the session, the sign-in,
/// the controllers with their attribute routes and the conventional {controller}/{action}/{id?}
/// route, the Razor pages and the SignalR hub, behind the sign-in (its schemes are added by the host,
/// ServiceProviderInitializerCore and OpenIdInitializer).
/// </summary>
public class WebAppBuilder
{
    private readonly WebApplication m_app;
    private readonly IConfiguration m_configuration;

    public WebAppBuilder(WebApplication app, IConfiguration configuration)
    {
        m_app = app;
        m_configuration = configuration;
    }

    public virtual void Init()
    {
        m_app.UseExceptionHandler(errorApp => errorApp.Run(Allabex.Core.WebNext.WebAppBuilder.WriteErrorAsync));
        if (m_configuration.GetSection("ServiceSettings").Exists())
            m_app.UseForwardedHeaders();

        m_app.UseResponseCompression();
        m_app.UseResponseCaching();
        m_app.UseStaticFiles();
        m_app.UseRequestLocalization();
        m_app.UseRouting();
        m_app.UseSession();
        m_app.UseAuthentication();
        m_app.UseAuthorization();

        m_app.MapControllers();
        m_app.MapControllerRoute("default", "{controller}/{action}/{id?}");
        m_app.MapRazorPages();
        m_app.MapHub<SignalRHub>("/signalr");
    }
}
