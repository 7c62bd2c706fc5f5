using System.Reflection;
using Allabex.Core;
using Microsoft.AspNetCore.Hosting;

namespace Allabex.Core.WebNext;

/// <summary>
/// Environment of the web application: its version is the version of the assembly that holds the
/// application's builder, its data lives in the "App_Data" folder under the content root.
/// </summary>
public class WebAppEnvironment : IAppEnvironment
{
    public WebAppEnvironment(IWebHostEnvironment webHostEnvironment, Assembly appAssembly)
    {
        AppAssemblyVersion = appAssembly.GetName().Version ?? new Version(0, 0);
        AppDataPath = Path.Combine(webHostEnvironment.ContentRootPath, "App_Data");
    }

    public Version AppAssemblyVersion { get; }

    public string ApplicationVersion => AppAssemblyVersion.ToString();

    public string AppDataPath { get; }

    public bool IsWebApplication => true;

    public bool IsDesktopApplication => false;

    public bool IsWebSide => true;

    public ApplicationType ApplicationType => ApplicationType.Web;
}
