/*
 * GetSettingsAsync reads the three MAIL settings through the settings adapter one after another
 * and turns them into limits, and FileValidateAsync checks one file against those limits. A
 * missing or unparsable number becomes 0, which the check treats as no limit, as it does an empty
 * extension list. The check reports only the first rule broken, in the order count, size,
 * extension.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Allabex.Core.Data;
using Allabex.Core.DomainObjects.Adapters;

namespace Allabex.WebNext.Core.Models.Providers.MailProviders;

/// <summary>
/// Mail settings of the database (the settings MAX_FILES_COUNT, MAX_FILE_SIZE and FILE_EXTENSIONS
/// of the object MAIL) and the check of attachments against them.
/// </summary>
public class MailProvider : IMailProvider
{
    private const string OBJ_CODE = "MAIL";

    private readonly SettingsAdapter m_settingsAdapter;

    public MailProvider(SettingsAdapter settingsAdapter)
    {
        m_settingsAdapter = settingsAdapter;
    }

    public async Task<MailSettings> GetSettingsAsync(CommandArguments arguments, CancellationToken cancellationToken)
    {
        var count = await m_settingsAdapter.GetValueAsync(arguments, OBJ_CODE, "MAX_FILES_COUNT", -1, cancellationToken);
        var size = await m_settingsAdapter.GetValueAsync(arguments, OBJ_CODE, "MAX_FILE_SIZE", -1, cancellationToken);
        var extensions = await m_settingsAdapter.GetValueAsync(arguments, OBJ_CODE, "FILE_EXTENSIONS", -1, cancellationToken);
        // Extensions are split on commas, semicolons and spaces and normalized, so "PDF; .docx"
        // gives ".pdf" and ".docx" and a leading dot in the setting is optional.
        return new MailSettings
        {
            MaxFilesCount = int.TryParse(count, out var maxCount) ? maxCount : 0,
            MaxFileSize = long.TryParse(size, out var maxSize) ? maxSize : 0,
            AllowedExtensions = (extensions ?? string.Empty).Split(new[] { ',', ';', ' ' }, StringSplitOptions.RemoveEmptyEntries)
                .Select(e => "." + e.Trim().TrimStart('.').ToLowerInvariant()).ToArray()
        };
    }

    /// <summary>
    /// The reason the file cannot be attached; null when it can.
    /// </summary>
    public Task<string> FileValidateAsync(MailSettings settings, string fileName, int fileSize, int fileNumber)
    {
        string error = null;
        // File numbers count from zero: with a limit of 3, numbers 0 to 2 pass and 3 is rejected.
        if (settings.MaxFilesCount > 0 && fileNumber >= settings.MaxFilesCount)
            error = $"Превышено количество вложений ({settings.MaxFilesCount})";
        else if (settings.MaxFileSize > 0 && fileSize > settings.MaxFileSize)
            error = $"Файл {fileName} больше допустимого размера ({settings.MaxFileSize} байт)";
        else if (settings.AllowedExtensions.Length > 0 && !settings.AllowedExtensions.Contains(Path.GetExtension(fileName).ToLowerInvariant()))
            error = $"Недопустимый тип файла {fileName}";
        // The check does no I/O, so the returned task is already complete.
        return Task.FromResult(error);
    }
}
