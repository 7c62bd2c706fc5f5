using Microsoft.Extensions.Configuration;

namespace Allabex.Core.WebNext.Models;

/// <summary>
/// The running web application: the application context of a web host, with the host's
/// configuration and how the pages hear from the server.
/// </summary>
public class WebApplicationContext : ApplicationContext
{
    /// <summary>
    /// The context of the running web application; null until the host sets one.
    /// </summary>
    public new static WebApplicationContext Current
    {
        get => ApplicationContext.Current as WebApplicationContext;
        set => ApplicationContext.Current = value;
    }

    /// <summary>
    /// Configuration of the web host.
    /// </summary>
    public IConfiguration Configuration { get; set; }

    /// <summary>
    /// Pages hear of the progress and results of long tasks over SignalR; otherwise the server
    /// keeps them for the pages to ask for.
    /// </summary>
    public bool IsSignalRConnectionType { get; set; }
}
