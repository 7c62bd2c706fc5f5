/*
 * Adapts a Serilog logger to a TextWriter so that the command-line parser's help and error output
 * becomes log entries. Each whole string is logged as soon as it arrives, while single characters
 * are buffered until a complete NewLine sequence ends the line.
 */
using System.IO;
using System.Text;
using Serilog;

namespace Allabex.WSC;

public class TextWriterLogger : TextWriter
{
    readonly ILogger _logger;
    readonly StringBuilder _builder = new();
    bool _terminatorStarted;

    public TextWriterLogger(ILogger logger)
    {
        _logger = logger;
    }

    #region Overrides

    public override void Write(string value)
    {
        _logger.Information(value);
    }

    public override void Write(char value)
    {
        _builder.Append(value);

        // With NewLine "\r\n", the '\r' only sets _terminatorStarted. A following '\n' completes
        // the line, while any other character clears the flag and stays in the buffer.
        if (value == NewLine[0])
        {
            if (NewLine.Length == 1)
                Flush2Log();
            else
                _terminatorStarted = true;
        }
        else if (_terminatorStarted)
        {
            _terminatorStarted = NewLine[1] == value;
            if (_terminatorStarted)
                Flush2Log();
        }
    }

    void Flush2Log()
    {
        // The buffer still holds the terminator, so a line made only of NewLine, length 2 for
        // "\r\n", is dropped.
        if (_builder.Length > NewLine.Length)
            _logger.Information(_builder.ToString());

        _builder.Clear();
        _terminatorStarted = false;
    }

    public override Encoding Encoding => Encoding.Default;

    #endregion
}
