using Allabex.SMEV.Service2.SmevService;
using Allabex.WSC.CommandLine;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using WscCommandLineHelper = Allabex.WSC.CommandLine.CommandLineHelper;

namespace Allabex.SMEV.Service2.CommandLine;

/// <summary>
/// Командная строка сервиса: режим работы (service - по умолчанию, load-smev3-message,
/// input-message-processing) и каталог данных (--appdata).
/// </summary>
public static class CommandLineHelper
{
    private static readonly Type[] OptionTypes =
    {
        typeof(ServiceRunOptions),
        typeof(LoadSmev3MessageOptions),
        typeof(InputMessageProcessingOptions)
    };

    /// <summary>
    /// Каталог данных из параметра --appdata любого режима; null, если он не задан или командная
    /// строка не разобрана.
    /// </summary>
    public static string GetApplicationDataPath(string[] args)
    {
        var options = WscCommandLineHelper.ParseArguments(args, OptionTypes, true) as ApplicationDataPathOptions;
        return options?.ApplicationDataPath;
    }

    /// <summary>
    /// Разбирает командную строку и готовит построитель хоста к выбранному режиму: работа сервиса
    /// или разовая служба, которая останавливает хост по окончании.
    /// </summary>
    public static CommandLineResult ParseAndAction(string[] args, HostApplicationBuilder builder)
    {
        var result = new CommandLineResult();

        var actionDict = new OptionsActionDict();
        actionDict.Add<ServiceRunOptions>(_ => result.ServiceRun = true);
        actionDict.Add<LoadSmev3MessageOptions>(options =>
        {
            builder.Services.AddSingleton(options);
            builder.Services.AddHostedService<LoadSmev3MessageService>();
        });
        actionDict.Add<InputMessageProcessingOptions>(options =>
        {
            builder.Services.AddSingleton(options);
            builder.Services.AddHostedService<InputMessageProcessingService>();
        });

        result.Exit = !WscCommandLineHelper.ParseAndAction(args, actionDict);

        return result;
    }
}
