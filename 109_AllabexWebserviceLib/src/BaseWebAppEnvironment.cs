using System.Reflection;
using Allabex.Core;
using Microsoft.AspNetCore.Hosting;

namespace Allabex.Webservice.Lib;

/// <summary>
/// Environment of an application hosted on the ASP.NET Core stack: its version is the version of
/// the entry assembly, its data lives in "App_Data" under the content root unless a derived
/// environment says otherwise.
/// </summary>
public abstract class BaseWebAppEnvironment : IAppEnvironment
{
    protected BaseWebAppEnvironment(IWebHostEnvironment webHostEnvironment)
    {
        WebHostEnvironment = webHostEnvironment;
        AppAssemblyVersion = Assembly.GetEntryAssembly()?.GetName().Version ?? new Version(0, 0);
    }

    public IWebHostEnvironment WebHostEnvironment { get; }

    public Version AppAssemblyVersion { get; }

    public string ApplicationVersion => AppAssemblyVersion.ToString();

    public virtual string AppDataPath => Path.Combine(WebHostEnvironment.ContentRootPath, "App_Data");

    public virtual bool IsWebApplication => true;

    public virtual bool IsDesktopApplication => false;

    public virtual bool IsWebSide => true;

    public virtual ApplicationType ApplicationType => ApplicationType.Web;

    /// <summary>
    /// The application runs in an inside environment (development or staging), not for the users.
    /// </summary>
    public bool IsInsideEnvironment { get; set; }
}
