/*
 * Downloads the calendar text from the address and splits each non-empty line into CSV columns.
 * Every listed day of each year row becomes a date marked 'S' for a shortened day or 'H'
 * otherwise. Rows with fewer than 13 columns or no integer first column, such as a header, are
 * skipped. The years and days then go to the adapter in one call, and the result reports the years
 * and the count of each kind.
 */
using System.Globalization;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.DomainObjects;
using Allabex.Core.Exceptions;
using Allabex.Core.Multithreading;
using Allabex.DbClient;

namespace Allabex.EOD.DomainModels.Models;

/// <summary>
/// Loads the production calendar into the holiday calendar (dbo.eod_holidays). The calendar is CSV
/// of the open data portal: a row per year, the year first, then a column per month listing its
/// days off separated by commas; a day marked "*" is a shortened working day, "+" a day off moved
/// from a holiday.
/// </summary>
public class LoadHolidaysModel : EodModelBase
{
    /// <summary>
    /// One HttpClient shared by all instances of the model.
    /// </summary>
    private static readonly HttpClient s_httpClient = new();

    public LoadHolidaysModel(BaseModelDeps baseModelDeps, DbAccessProvider dbAccessProvider) : base(baseModelDeps, dbAccessProvider)
    {
    }

    public async Task<LoadHolidaysResult> LoadHolidaysAsync(string loadPath, IProgress<ProgressInfo> progress, CancellationToken cancellationToken = default)
    {
        progress?.Report(new ProgressInfo("Загрузка календаря"));
        string text;
        try
        {
            // Only HTTP failures become a message naming the address; cancellation and other
            // exceptions pass through as they are.
            text = await s_httpClient.GetStringAsync(loadPath, cancellationToken).ConfigureAwait(false);
        }
        catch (HttpRequestException ex)
        {
            throw new SoftException($"Не удалось загрузить календарь с адреса {loadPath}: {ex.Message}");
        }

        var years = new List<int>();
        var days = new List<(DateTime Day, char Kind)>();
        // Splitting on '\n' and trimming '\r' reads both LF and CRLF text; blank lines are
        // dropped.
        foreach (var line in text.Split('\n').Select(l => l.Trim('\r')).Where(l => l.Length > 0))
        {
            var columns = SplitCsv(line);
            // Columns past the thirteenth are ignored, since only columns 1 to 12 are read as
            // months.
            if (columns.Count < 13 || !int.TryParse(columns[0], NumberStyles.Integer, CultureInfo.InvariantCulture, out var year))
                continue;
            years.Add(year);
            for (var month = 1; month <= 12; month++)
            {
                // Month m is column m; items are trimmed and empty ones dropped, so "1, 2,,3*"
                // gives 1, 2 and 3*.
                foreach (var item in columns[month].Split(',', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries))
                {
                    // Only '*' marks a shortened day; '+' is stripped and that day counts as 'H'.
                    // Example: "7*" in column 3 gives day 7 of month 3 with 'S', and "8+" gives
                    // day 8 with 'H'.
                    var shortened = item.EndsWith('*');
                    if (!int.TryParse(item.TrimEnd('*', '+'), NumberStyles.Integer, CultureInfo.InvariantCulture, out var day))
                        throw new SoftException($"Неверный день \"{item}\" в календаре за {year} год");
                    // A day number outside the month makes the DateTime constructor throw
                    // ArgumentOutOfRangeException.
                    days.Add((new DateTime(year, month, day), shortened ? 'S' : 'H'));
                }
            }
        }
        // Text with no year row at all is refused before anything is saved.
        if (years.Count == 0)
            throw new SoftException($"По адресу {loadPath} нет календаря");

        await Adapter.SaveHolidaysAsync(years, days, cancellationToken).ConfigureAwait(false);
        progress?.Report(new ProgressInfo("Календарь загружен") { Percent = 100 });
        // Shortened days are counted as the rest: all days minus those marked 'H'.
        var holidays = days.Count(d => d.Kind == 'H');
        return new LoadHolidaysResult
        {
            Links = new List<string> { loadPath },
            HtmlResult = new HtmlResult($"<p>Загружен календарь за {string.Join(", ", years)}: выходных и праздничных дней {holidays}, сокращенных дней {days.Count - holidays}</p>", years)
        };
    }

    /// <summary>
    /// Columns of a CSV row; a column in quotes may hold commas ("" stands for a quote).
    /// </summary>
    private static List<string> SplitCsv(string line)
    {
        var columns = new List<string>();
        var current = new System.Text.StringBuilder();
        var quoted = false;
        for (var i = 0; i < line.Length; i++)
        {
            var c = line[i];
            if (c == '"')
            {
                // Inside quotes a doubled quote is one literal quote and both characters are
                // consumed; any other quote opens or closes the quoted part and is not kept.
                if (quoted && i + 1 < line.Length && line[i + 1] == '"')
                {
                    current.Append('"');
                    i++;
                }
                else
                    quoted = !quoted;
            }
            else if (c == ',' && !quoted)
            {
                columns.Add(current.ToString());
                current.Clear();
            }
            else
                current.Append(c);
        }
        // The last column has no comma after it, so it is added after the loop; a trailing comma
        // gives a final empty column, e.g. "2024," gives "2024" and "".
        columns.Add(current.ToString());
        return columns;
    }
}
