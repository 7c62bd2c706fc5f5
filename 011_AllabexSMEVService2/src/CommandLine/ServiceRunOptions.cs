using CommandLine;

namespace Allabex.SMEV.Service2.CommandLine;

/// <summary>
/// Режим по умолчанию: работа сервиса (консоль, служба Windows или демон Linux).
/// </summary>
[Verb("service", isDefault: true, HelpText = "Работа сервиса (режим по умолчанию).")]
public class ServiceRunOptions : ApplicationDataPathOptions
{
}
