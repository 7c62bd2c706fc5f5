/*
 * Declares the required --lp option that holds the log folder; WscOptions inherits it.
 */
using CommandLine;

namespace Allabex.WSC.CommandLine.Options;

public class LogPathOptions : ICommandLineOptions
{
    [Option("lp", Required = true, HelpText = "Log path.")]
    public string LogPath { get; set; }
}
