using Allabex.WSC.CommandLine;
using CommandLine;

namespace Allabex.SMEV.Service2.CommandLine;

/// <summary>
/// Общий параметр всех режимов: каталог данных сервиса (там appsettings.json, логи и временные
/// файлы). Не задан - каталог по умолчанию для ОС.
/// </summary>
public class ApplicationDataPathOptions : ICommandLineOptions
{
    [Option("appdata", HelpText = "Каталог данных сервиса.")]
    public string ApplicationDataPath { get; set; }
}
