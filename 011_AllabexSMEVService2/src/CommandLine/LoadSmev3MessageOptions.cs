using Allabex.SMEV.DomainObjects.Smev3;
using CommandLine;

namespace Allabex.SMEV.Service2.CommandLine;

/// <summary>
/// Разовый режим: загрузить ответ СМЭВ 3 (GetRequestResponse или GetResponseResponse) из файла,
/// сохранить его в БД и обработать.
/// </summary>
[Verb("load-smev3-message", HelpText = "Загрузить сообщение СМЭВ 3 из файла и обработать его.")]
public class LoadSmev3MessageOptions : ApplicationDataPathOptions
{
    [Option('f', "file", Required = true, HelpText = "Файл с SOAP-сообщением СМЭВ 3.")]
    public string FileName { get; set; }

    [Option('c', "connection", Default = DbConnectionHelper.SMEV_CONNECTION_STRING, HelpText = "Имя подключения к БД.")]
    public string DbConnectionName { get; set; }

    [Option('e', "env", Default = Smev3EnvType.Test, HelpText = "Среда СМЭВ 3: Test или Prod.")]
    public Smev3EnvType Smev3EnvType { get; set; }
}
