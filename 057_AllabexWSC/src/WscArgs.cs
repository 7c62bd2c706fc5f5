/*
 * Builds the wsc command line from option values, using the same verb and option names that
 * WscOptions declares, so the output parses back into those options.
 */
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Allabex.WSC.CommandLine.Options;

namespace Allabex.WSC;

public class WscArgs : WscOptions
{
    public string GetArguments()
    {
        var args = new List<string>
        {
            "wsc",
            $"-n {Quote(ServiceName)}",
            $"-a {ServiceAction.ToString().ToLower()}",
            $"--nst {NextStatusTimeoutSeconds}",
            $"--pet {ProcessExitTimeoutSeconds}",
            $"--at {AttemptsTimeoutMinutes}",
            $"--st {SleepTimeoutMinutes}",
            $"--lp {Quote(LogPath)}"
        };

        return string.Join(" ", args);
    }

    static string Quote(string value)
    {
        // Applies Windows argument quoting. Backslashes before a quote are doubled and the quote
        // is escaped, so a\"b becomes a\\\"b. Trailing backslashes are doubled so they do not
        // escape the closing quote, so C:\logs\ becomes "C:\logs\\". A null value gives an empty
        // quoted string.
        var escaped = Regex.Replace(value ?? string.Empty, @"(\\*)""", "$1$1\\\"");
        escaped = Regex.Replace(escaped, @"(\\+)$", "$1$1");

        return $"\"{escaped}\"";
    }
}
