/*
 * Options of the one-off input-message-processing verb; they carry the inherited --appdata option,
 * and CommandLineHelper registers the parsed instance as a singleton next to
 * InputMessageProcessingService.
 */
using CommandLine;

namespace Allabex.SMEV.Service2.CommandLine;

/// <summary>
/// Разовый режим: обработать входящие сообщения с указанными идентификаторами.
/// </summary>
[Verb("input-message-processing", HelpText = "Обработать входящие сообщения по их идентификаторам.")]
public class InputMessageProcessingOptions : ApplicationDataPathOptions
{
    [Option('l', "links", Required = true, HelpText = "Идентификаторы входящих сообщений через запятую.")]
    public string LinksInputMessage { get; set; }

    /// <summary>
    /// Without -c, the default connection name from DbConnectionHelper is used.
    /// </summary>
    [Option('c', "connection", Default = DbConnectionHelper.SMEV_CONNECTION_STRING, HelpText = "Имя подключения к БД.")]
    public string DbConnectionName { get; set; }
}
