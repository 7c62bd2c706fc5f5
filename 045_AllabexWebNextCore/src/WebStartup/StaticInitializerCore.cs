/*
 * Sets up process-wide state for the web application: XML and regex defaults, code-page encodings,
 * cache expiry times read from configuration, context objects, the default culture, local
 * dictionaries and resource styles. Init only writes statics, so it belongs before any code that
 * reads them.
 */
using System;
using System.Globalization;
using System.Text;
using Allabex.Core;
using Allabex.Core.DomainModels.Dictionary;
using Allabex.Core.ResourceProvider;
using Allabex.Core.Utils;
using Allabex.Reflection;
using Allabex.WebNext.Core.Cache;
using Microsoft.Extensions.Configuration;

namespace Allabex.WebNext.Core.WebStartup;

public static class StaticInitializerCore
{
    public static void Init(IConfiguration configuration)
    {
        AppContext.SetSwitch("Switch.System.Xml.AllowDefaultResolver", true);
        // Regexes built without their own timeout stop after 10 seconds.
        AppDomain.CurrentDomain.SetData("REGEX_DEFAULT_MATCH_TIMEOUT", TimeSpan.FromMilliseconds(10000));
        Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
        // A missing setting gives a null int, so the 600-second default is used; the schema
        // interval below falls back to 3600 the same way.
        StaticCache.SettingsMemoryExpiredSec = configuration.GetSection("SystemSettings")
            .GetValue<int?>("SettingsCheckInterval") ?? 600;
        StaticCache.SchemaMemoryExpiredSec =
            configuration.GetSection("SystemSettings").GetValue<int?>("SchemaCheckInterval") ?? 3600;
        ApplicationContext.Current.VersionFileName = "web_core.dll";
        ApplicationContext.Current.LocaleManager = new WebLocaleManager();
        WebApplicationContext.Current.Configuration = configuration;

        ChooseBox.Init(new ChooseBoxVirtual());

        // ru-RU becomes the culture of every thread that has not set its own.
        CultureInfo culture = new CultureInfo("ru-RU");
        CultureInfo.DefaultThreadCurrentCulture = culture;
        CultureInfo.DefaultThreadCurrentUICulture = culture;

        AddPlatformRegistrations();

        ResourceProvider.AddResourceAssembly(ReflectionHelper.GetAssembly("Allabex.Core.Resources"));
        ResourceProvider.InitStyles();
    }

    public static void AddPlatformRegistrations()
    {
        // Each call appends four new dictionary instances.
        LocalDictionaryManager.Dictionaries.Add(new LocalDictionaryAccountCorrOfk());
        LocalDictionaryManager.Dictionaries.Add(new LocalDictionaryBank());
        LocalDictionaryManager.Dictionaries.Add(new LocalDictionaryNote());
        LocalDictionaryManager.Dictionaries.Add(new LocalDictionaryKbkInc());
    }
}
