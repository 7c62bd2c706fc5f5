using System.IO;
using Allabex.Core.Configuration;
using Microsoft.AspNetCore.Builder;
using Microsoft.Extensions.Configuration;

namespace Allabex.WebNext.Core.WebStartup;

/// <summary>
/// Reads the platform settings of the host (the "SystemSettings" section) into the host's own
/// section type (its named values from "SystemSettings:Settings"), which then is the section of <see cref="CustomSettings{TCustomSettings,TConfigurationSection}"/>,
/// and sets the data folder of the application (SystemSettings:AppDataPath, relative to the
/// application's folder; "App_Data" when not set).
/// </summary>
public class PathConfigInitializerCore<TConfigSection> where TConfigSection : PlatformConfigSection, new()
{
    private readonly IConfigurationRoot m_configuration;
    private readonly string m_contentRootPath;

    public PathConfigInitializerCore(WebApplicationBuilder builder) : this(builder.Configuration, builder.Environment.ContentRootPath)
    {
    }

    /// <summary>
    /// The settings of a host whose builder is not at hand: its configuration and the folder of its content.
    /// </summary>
    public PathConfigInitializerCore(IConfigurationRoot configuration, string contentRootPath)
    {
        m_configuration = configuration;
        m_contentRootPath = contentRootPath;
    }

    /// <summary>
    /// Reads the settings; the command line is already part of the builder's configuration.
    /// </summary>
    public virtual void Init(string[] args)
    {
        var systemSettings = m_configuration.GetSection("SystemSettings");
        var section = new TConfigSection();
        systemSettings.Bind(section);
        // The named values of the section (Settings["..."]): its "Settings" subsection.
        foreach (var setting in systemSettings.GetSection("Settings").GetChildren())
            section.Settings[setting.Key] = setting.Value;
        section.ConfigurationRoot = m_configuration;
        CustomSettings<SystemSettings, PlatformConfigSection>.Config = section;

        var appDataPath = systemSettings["AppDataPath"];
        PathProvider.ApplicationDataPath = Path.GetFullPath(string.IsNullOrEmpty(appDataPath) ? "App_Data" : appDataPath, m_contentRootPath);
        Directory.CreateDirectory(PathProvider.ApplicationDataPath);
    }
}
