/*
 * Parses command-line arguments with the CommandLineParser library and hands the parsed options
 * object to a handler registered for its type. ParseAndAction passes the handler dictionary's keys
 * to the parser as the candidate verb types, and Action then looks up the handler by the parsed
 * object's runtime type. Every parser is set up through Configuration, so help and error text goes
 * to Serilog through TextWriterLogger and enum values match regardless of case. The generic
 * helpers turn a failed parse into a null result, and GetLogPath runs a separate, tolerant parse
 * that reads only the log folder.
 */
using System;
using System.Linq;
using CommandLine;
using Allabex.WSC.CommandLine.Options;

namespace Allabex.WSC.CommandLine;

/// <summary>
/// Класс по работе с аргументами командной строки.
/// </summary>
public static class CommandLineHelper
{
    /// <summary>
    /// Парсит args и делает действие из actionDict.
    /// </summary>
    /// <exception cref="ArgumentNullException"></exception>
    public static bool ParseAndAction(
        string[] args,
        OptionsActionDict actionDict,
        bool ignoreUnknownArguments = false)
    {
        // The dictionary keys serve as the parser's candidate types, so a parsed object is an
        // instance of a type that has a handler.
        var options = ParseArguments(args, actionDict.Keys.ToArray(), ignoreUnknownArguments);
        // Null means the parse failed, and no handler runs.
        if (options == null)
            return false;

        Action((ICommandLineOptions) options, actionDict);
        return true;
    }

    /// <summary>
    /// Выполнить действие из словаря с указанными параметрами.
    /// </summary>
    /// <exception cref="ArgumentNullException"></exception>
    public static void Action(ICommandLineOptions options, OptionsActionDict actionDict)
    {
        if (options == null)
            throw new ArgumentNullException(nameof(options));

        if (actionDict == null)
            throw new ArgumentNullException(nameof(actionDict));

        var type = options.GetType();
        // The lookup uses the exact runtime type, so a handler registered for a base type such as
        // LogPathOptions is not picked for WscOptions. A type with no handler makes the indexer
        // throw KeyNotFoundException.
        var action = actionDict[type];
        action(options);
    }

    /// <summary>
    /// Парсинг аргументов.
    /// </summary>
    public static object ParseArguments(string[] args, Type[] types, bool ignoreUnknownArguments = false)
    {
        using var parser = new Parser(settings => Configuration(settings, ignoreUnknownArguments));
        var parserResult = parser.ParseArguments(args, types);
        // Returns null when the parse fails; otherwise returns an instance of one of the given
        // types.
        return GetResult(parserResult);
    }

    /// <summary>
    /// Парсинг аргументов.
    /// </summary>
    public static T ParseArguments<T>(string[] args) where T : class, ICommandLineOptions
    {
        // Yields null when parsing fails, because TryGetResult sets the default value for a
        // reference type T.
        TryParseArguments<T>(args, out var result);
        return result;
    }

    /// <summary>
    /// Парсинг аргументов.
    /// </summary>
    public static bool TryParseArguments<T>(string[] args, out T options) where T : class, ICommandLineOptions
    {
        using var parser = new Parser(settings => Configuration(settings));
        var parserResult = parser.ParseArguments<T>(args);

        return TryGetResult(parserResult, out options);
    }

    /// <summary>
    /// Getting result from ParserResult.
    /// </summary>
    public static T GetResult<T>(ParserResult<T> parserResult) where T : class
    {
        TryGetResult(parserResult, out var result);
        return result;
    }

    /// <summary>
    /// Trying getting result from ParserResult.
    /// </summary>
    /// <exception cref="Exception"></exception>
    public static bool TryGetResult<T>(ParserResult<T> parserResult, out T result) where T : class
    {
        var tag = parserResult.Tag;

        switch (tag)
        {
            case ParserResultType.NotParsed:
                result = default;
                return false;

            case ParserResultType.Parsed:
            {
                // The cast is valid only under the Parsed tag. Any tag other than NotParsed and
                // Parsed reaches the default branch and throws NotSupportedException.
                var parsed = (Parsed<T>) parserResult;
                result = parsed.Value;
                return true;
            }

            default:
                throw new NotSupportedException($"Enum value: {tag}");
        }
    }

    public static void Configuration(ParserSettings settings, bool ignoreUnknownArguments = false)
    {
        // The writer wraps whatever logger Serilog.Log.Logger holds when the parser is built, so
        // each parser logs through the logger configured at that moment.
        settings.HelpWriter = new TextWriterLogger(Serilog.Log.Logger);
        settings.IgnoreUnknownArguments = ignoreUnknownArguments;
        // Lets both "-a start" and "-a Start" bind to ServiceAction.Start; WscArgs writes the
        // action name in lower case and relies on this.
        settings.CaseInsensitiveEnumValues = true;
    }

    public static string GetLogPath(string[] args)
    {
        // Ignoring unknown arguments keeps the other options in the same command line from failing
        // this parse, which looks only for --lp.
        using var parser = new Parser(settings => Configuration(settings, true));
        var parserResult = parser.ParseArguments<LogPathOptions>(args);
        var options = GetResult(parserResult);

        // A failed parse gives null, and Program.AddWriteToFile then falls back to the
        // application's base directory.
        return options?.LogPath;
    }
}
