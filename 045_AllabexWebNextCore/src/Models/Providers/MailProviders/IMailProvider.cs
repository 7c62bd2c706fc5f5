/*
 * Loads mail settings from command arguments and checks a file's name, size and number against
 * those settings, returning the result as a string.
 */
using System.Threading.Tasks;
using Allabex.Core.Data;
using System.Threading;

namespace Allabex.WebNext.Core.Models.Providers.MailProviders;

public interface IMailProvider
{
    Task<MailSettings> GetSettingsAsync(CommandArguments arguments, CancellationToken cancellationToken);

    Task<string> FileValidateAsync(MailSettings settings, string fileName, int fileSize, int fileNumber);
}
