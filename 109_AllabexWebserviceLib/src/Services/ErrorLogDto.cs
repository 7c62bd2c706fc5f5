using System;

namespace Allabex.Webservice.Lib.Services;

/// <summary>
/// An entry of a web service's error log, with the fields of the log the web core's error log list reads (Serilog's table
/// Logging): when, the level, the message as written, the exception and the properties of the event (JSON).
/// </summary>
public class ErrorLogDto
{
    public DateTime Timestamp { get; set; }

    public string Level { get; set; }

    public string RenderedMessage { get; set; }

    public string Exception { get; set; }

    public string Properties { get; set; }
}
