namespace Allabex.WSC.CommandLine;

/// <summary>
/// Marks a class of parsed command-line options; OptionsActionDict maps each such type to its action.
/// </summary>
public interface ICommandLineOptions
{
}
