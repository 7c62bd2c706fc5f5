namespace Allabex.ServiceFias.Options;

/// <summary>
/// Settings of one registry database (ФИАС or ГАР).
/// </summary>
public class FormatOptions
{
    public string ConnectionString { get; set; }

    /// <summary>
    /// Time of day (hours and minutes) the daily update starts.
    /// </summary>
    public DateTime SheduleTime { get; set; }

    public UpdateLoadMode UpdateLoadMode { get; set; }

    public UpdatePathsOptions UpdatePaths { get; set; } = new UpdatePathsOptions();
}
