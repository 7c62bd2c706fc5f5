/*
 * Tests proxy selection by application side and config switches, the masking and protection of the
 * proxy password in settings sections, and one-time loading of SMEV settings from system settings.
 * The constructor points ALLABEX_KEY_FILE at a temporary key file, and Dispose deletes it.
 * Environment is a DispatchProxy that answers only IsWebSide.
 */
using System.Net;
using Allabex.Core;
using Allabex.Services.Common.Proxy;
using Allabex.SMEV.Common;
using Microsoft.Extensions.Options;

namespace Allabex.SMEV.Tests;

/// <summary>
/// The proxy password is kept protected; the protection key of these tests goes to a temporary
/// file (ALLABEX_KEY_FILE), removed afterwards.
/// </summary>
public class SmevCommonTests : IDisposable
{
    /// <summary>
    /// Static with a new Guid, so all tests of a run use one key file path that no other run
    /// shares.
    /// </summary>
    private static readonly string KeyFile = Path.Combine(Path.GetTempPath(), $"allabex-smev-tests-{Guid.NewGuid():N}.key");

    public SmevCommonTests()
    {
        System.Environment.SetEnvironmentVariable("ALLABEX_KEY_FILE", KeyFile);
    }

    public void Dispose() => File.Delete(KeyFile);

    /// <summary>
    /// An environment that answers only IsWebSide (other members give their defaults).
    /// </summary>
    public class Environment : System.Reflection.DispatchProxy
    {
        public bool IsWebSide { get; set; }

        /// <summary>
        /// The IsWebSide property getter arrives as method "get_IsWebSide"; any other value-typed
        /// member returns its default instance, and any other member returns null.
        /// </summary>
        protected override object Invoke(System.Reflection.MethodInfo method, object[] args) =>
            method.Name == "get_IsWebSide" ? IsWebSide : method.ReturnType.IsValueType ? Activator.CreateInstance(method.ReturnType) : null;

        public static IAppEnvironment Create(bool webSide)
        {
            // DispatchProxy generates a type derived from Environment, so casting the proxy back
            // to Environment can set IsWebSide.
            var environment = Create<IAppEnvironment, Environment>();
            ((Environment)(object)environment).IsWebSide = webSide;
            return environment;
        }
    }

    /// <summary>
    /// Cases: web side with the internet proxy on gives the platform proxy; off the web side,
    /// internet proxy off gives none, with the web-app switch gives the platform proxy, and without
    /// it the custom server.
    /// </summary>
    [Theory]
    [InlineData(true, true, false, "platform")]
    [InlineData(false, false, true, "none")]
    [InlineData(false, true, true, "platform")]
    [InlineData(false, true, false, "custom")]
    public void GetProxySettings_FollowsSideAndSwitches(bool webSide, bool useInternetProxy, bool useWebAppProxy, string expected)
    {
        var platform = new ProxySettings { UseProxy = true, Server = "http://platform:8080" };
        var config = new SmevInternetProxyConfig
        {
            UseInternetProxy = useInternetProxy,
            UseWebAppProxyAsInternetProxy = useWebAppProxy,
            InternetProxyServer = "custom",
            InternetProxyLogin = "user",
            InternetProxyPassword = "secret"
        };
        // The platform settings are given both through a ProxyProvider and as a direct delegate.
        var provider = new SmevInternetProxyProvider(Environment.Create(webSide), Options.Create(new ServiceConnectionConfig()),
            new ProxyProvider(() => platform), () => platform, Options.Create(config));

        var settings = provider.GetProxySettings();

        var proxy = (WebProxy)settings.Proxy;
        Assert.Equal(expected != "none", settings.UseProxy);
        Assert.Equal(expected switch { "platform" => "http://platform:8080/", "custom" => "http://custom:3128/", _ => null }, proxy?.Address?.AbsoluteUri);
        if (expected == "custom")
            Assert.Equal("secret", ((NetworkCredential)proxy.Credentials).Password);
        // After the provider has run, the config's password reads back masked.
        Assert.Equal("*******", config.InternetProxyPassword);
    }

    [Fact]
    public void SmevSection_KeepsValuesByNameWithThePasswordProtected()
    {
        var section = new Allabex.SMEV.Common.Configuration.SmevConfigurationSection { InternetProxyPort = 8080, InternetProxyPassword = "secret" };

        // An unset QueryInterval reads 150.
        Assert.Equal(150, section.QueryInterval);
        Assert.Equal("*******", section.InternetProxyPassword);
        Assert.Equal("secret", section.GetInternetProxyPassword());
        var copy = new Allabex.SMEV.Common.Configuration.SmuConfigurationSection();
        // Values are copied by name between two section types, and the password travels in its
        // protected form, so the raw setting differs from "secret".
        copy.SetSettingsArray(section.GetSettingsArray());
        Assert.Equal(8080, copy.InternetProxyPort);
        Assert.Equal("secret", copy.GetInternetProxyPassword());
        Assert.NotEqual("secret", copy.Settings["InternetProxyPassword"]);
    }

    [Fact]
    public void InitSmevSettings_SectionsTakeSystemSettingsOnceAndKeepThemAfter()
    {
        Allabex.Core.Configuration.SystemSettings.Instance.ConfigurationSection.Settings.Set("QueryInterval", 300);

        Allabex.SMEV.Common.Configuration.SettingsExtension.InitSmevSettingsFromSystemSettings(Environment.Create(false));
        Allabex.Core.Configuration.SystemSettings.Instance.ConfigurationSection.Settings.Set("QueryInterval", 400);
        // The second call, made after the system value changed to 400, leaves both sections at
        // 300.
        Allabex.SMEV.Common.Configuration.SettingsExtension.InitSmevSettingsFromSystemSettings(Environment.Create(false));

        Assert.Equal(300, Allabex.SMEV.Common.Configuration.SmuSettings.Config.QueryInterval);
        Assert.Equal(300, Allabex.SMEV.Common.Configuration.SmevSettings.Config.QueryInterval);
    }
}
