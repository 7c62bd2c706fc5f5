/*
 * Binds the options of the wsc verb, all of them required, and converts the raw whole seconds and
 * minutes into the units that WinServiceHelper takes.
 */
using System;
using CommandLine;

namespace Allabex.WSC.CommandLine.Options;

[Verb("wsc")]
public class WscOptions : LogPathOptions
{
    [Option('n', "name", Required = true, HelpText = "Service name.")]
    public string ServiceName { get; set; }

    [Option('a', "action", Required = true, HelpText = "Service action.")]
    public ServiceAction ServiceAction { get; set; }

    [Option("nst", Required = true, HelpText = "Next status timeout, seconds.")]
    public int NextStatusTimeoutSeconds { get; set; }

    /// <summary>
    /// For example, --nst 30 allows 30 seconds for each single status change.
    /// </summary>
    public TimeSpan NextStatusTimeout => TimeSpan.FromSeconds(NextStatusTimeoutSeconds);

    [Option("pet", Required = true, HelpText = "Process exit timeout, seconds.")]
    public int ProcessExitTimeoutSeconds { get; set; }

    /// <summary>
    /// Gives milliseconds as an int for Process.WaitForExit; for example, --pet 30 gives 30000.
    /// Inputs above 2,147,483 seconds produce a product beyond the int range.
    /// </summary>
    public int ProcessExitTimeout => ProcessExitTimeoutSeconds * 1000;

    [Option("at", Required = true, HelpText = "Attempts timeout, minutes.")]
    public int AttemptsTimeoutMinutes { get; set; }

    /// <summary>
    /// Limits the whole start retry loop; for example, --at 10 allows no new attempt after ten
    /// minutes.
    /// </summary>
    public TimeSpan AttemptsTimeout => TimeSpan.FromMinutes(AttemptsTimeoutMinutes);

    [Option("st", Required = true, HelpText = "Sleep timeout, minutes.")]
    public int SleepTimeoutMinutes { get; set; }

    /// <summary>
    /// Sets the pause between failed start attempts.
    /// </summary>
    public TimeSpan SleepTimeout => TimeSpan.FromMinutes(SleepTimeoutMinutes);
}
