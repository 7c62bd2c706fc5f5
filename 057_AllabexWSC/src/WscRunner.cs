using Allabex.WSC.CommandLine.Options;

namespace Allabex.WSC;

/// <summary>
/// Класс для формирования запуска WSC.
/// </summary>
public static class WscRunner
{
    /// <summary>
    /// Название исполняемого файла WSC.
    /// </summary>
    public const string WSC_FILE_NAME = "Allabex.WSC.exe";
    
    /// <summary>
    /// Формирует аргументы для запуска Allabex.WSC.exe.
    /// </summary>
    /// <param name="serviceName">Имя сервиса.</param>
    /// <param name="serviceAction">Действие.</param>
    /// <param name="nextStatusTimeoutSeconds">Таймаут до следующего статуса, секунды.</param>
    /// <param name="processExitTimeoutSeconds">Таймаут ожидания выгрузки процесса, секунды.</param>
    /// <param name="attemptsTimeoutMinutes">Таймаут попыток, минуты.</param>
    /// <param name="sleepTimeoutMinutes">Таймаут сна, минуты.</param>
    /// <param name="logPath">Папка для логов.</param>
    public static string GetArguments(string serviceName, ServiceAction serviceAction,
        int nextStatusTimeoutSeconds, int processExitTimeoutSeconds,
        int attemptsTimeoutMinutes, int sleepTimeoutMinutes, string logPath)
    {
        // Builds WscArgs so the argument string comes from the same option set that the parser
        // reads.
        var args = new WscArgs
        {
            ServiceName = serviceName,
            ServiceAction = serviceAction,
            NextStatusTimeoutSeconds = nextStatusTimeoutSeconds,
            ProcessExitTimeoutSeconds = processExitTimeoutSeconds,
            AttemptsTimeoutMinutes = attemptsTimeoutMinutes,
            SleepTimeoutMinutes = sleepTimeoutMinutes,
            LogPath = logPath,
        };

        // Example: "svc", Start, 30, 15, 5, 1, "C:\logs" gives wsc -n "svc" -a start --nst 30
        // --pet 15 --at 5 --st 1 --lp "C:\logs".
        return args.GetArguments();
    }
}
