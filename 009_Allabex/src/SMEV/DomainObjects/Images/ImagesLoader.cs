/*
 * Builds file loaders for image storage. Every path fetches ImagesSettings through the images-list
 * service proxy, may override the user prefix, and asks FileLoaderProvider to resolve a loader for
 * those settings. The GetSafeAsync overloads wrap that path and check that the storage exists.
 * They turn failures into a GetFileLoaderResult that carries a message instead of throwing.
 * Overloads taking a DataSource build CommandArguments from it, and the shortest one takes
 * useAppServer and the alternative upload service from the injected configuration.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Allabex.Core.Configuration;
using Allabex.Core.Data;
using Allabex.Core.DomainObjects.Adapters;
using Allabex.Core.Utils;
using Allabex.Images.FileLoader;
using Allabex.Images.FileLoader.Settings;
using Allabex.SMEV.DomainObjects.Extensions;
using Allabex.Services.Common.Proxy;
using Allabex.DbClient.Interfaces;
using Microsoft.Extensions.Options;

namespace Allabex.SMEV.DomainObjects.Images;

public class ImagesLoader
{
    private readonly FileLoaderProvider m_fileLoaderProvider;
    private readonly IProxy<ImagesListAdapter> m_imagesListProxy;
    private readonly ServiceConnectionConfig m_serviceConnectionConfig;
    private readonly ImagesConfig m_imagesConfig;

    /// <summary>
    /// Option values are read once here, so later changes to configuration are not seen by this
    /// instance.
    /// </summary>
    public ImagesLoader(FileLoaderProvider fileLoaderProvider,
                        IProxy<ImagesListAdapter> imagesListProxy,
                        IOptions<ServiceConnectionConfig> serviceConnectionOptions,
                        IOptions<ImagesConfig> imagesOptions)
    {
        m_fileLoaderProvider = fileLoaderProvider;
        m_imagesListProxy = imagesListProxy;
        m_serviceConnectionConfig = serviceConnectionOptions.Value;
        m_imagesConfig = imagesOptions.Value;
    }

    /// <summary>
    /// The local function captures the caller's arguments, so both public overloads share one
    /// checking routine that needs only a cancellation token.
    /// </summary>
    public async Task<GetFileLoaderResult> GetSafeAsync(DataSource dataSource, string prefix, CancellationToken cancellationToken)
    {
        return await GetSafeAsync(GetFileLoaderAsync, cancellationToken);

        Task<IFileLoader> GetFileLoaderAsync(CancellationToken ct)
        {
            return GetAsync(dataSource, prefix, ct);
        }
    }

    public async Task<GetFileLoaderResult> GetSafeAsync(CommandArguments arguments, bool useAppServer, string alternativeUploadService, string prefix, CancellationToken cancellationToken)
    {
        return await GetSafeAsync(GetFileLoaderAsync, cancellationToken);

        Task<IFileLoader> GetFileLoaderAsync(CancellationToken ct)
        {
            return GetAsync(arguments, useAppServer, alternativeUploadService, prefix, ct);
        }
    }

    /// <summary>
    /// The null check sits outside the try, so a missing delegate throws. Every other exception,
    /// cancellation included, is logged and returned as an error result. A null loader is reported
    /// first. Next comes a loader whose storage does not exist, reported with its storage type and
    /// address.
    /// </summary>
    private static async Task<GetFileLoaderResult> GetSafeAsync(Func<CancellationToken, Task<IFileLoader>> getFileLoader, CancellationToken cancellationToken)
    {
        if (getFileLoader == null) throw new ArgumentNullException(nameof(getFileLoader));

        try
        {
            var fileLoader = await getFileLoader(cancellationToken);
            if (fileLoader == null)
            {
                return new GetFileLoaderResult("Не удалось инициализировать загрузчик файлов.");
            }

            var storageExists = await fileLoader.StorageExistsAsync(cancellationToken).ConfigureAwait(false);
            if (!storageExists)
            {
                return new GetFileLoaderResult($"Хранилище \"{fileLoader.StorageType}\" не найдено по адресу \"{fileLoader.StorageAddress}\".");
            }

            return new GetFileLoaderResult(fileLoader);
        }
        catch (Exception exception)
        {
            ErrorHelper.LogError("Ошибка при инициализации файлового хранилища.", exception);
            return new GetFileLoaderResult($"Произошла ошибка \"{exception.Message}\" при инициализации файлового хранилища.");
        }
    }

    public async Task<IFileLoader> GetAsync(DataSource dataSource, string prefix, CancellationToken cancellationToken)
    {
        async Task<ImagesSettings> Func(CancellationToken ct) => await GetImagesSettingsAsync(dataSource, ct);
        return await GetAsync(Func, prefix, cancellationToken).ConfigureAwait(false);
    }

    public async Task<IFileLoader> GetAsync(CommandArguments arguments, bool useAppServer, string alternativeUploadService, string prefix, CancellationToken cancellationToken)
    {
        async Task<ImagesSettings> Func(CancellationToken ct) => await GetImagesSettingsAsync(arguments, useAppServer, alternativeUploadService, ct);
        return await GetAsync(Func, prefix, cancellationToken).ConfigureAwait(false);
    }

    /// <summary>
    /// A null or empty prefix keeps the prefix from the fetched settings. A non-empty one replaces
    /// UserPrefix on that settings object before the loader is resolved. For example, prefix
    /// "scans" sets UserPrefix to "scans", while "" leaves it as delivered.
    /// </summary>
    private async Task<IFileLoader> GetAsync(Func<CancellationToken, Task<ImagesSettings>> getImagesSettings, string prefix, CancellationToken cancellationToken)
    {
        if (getImagesSettings == null) throw new ArgumentNullException(nameof(getImagesSettings));

        var settings = await getImagesSettings(cancellationToken).ConfigureAwait(false);

        if (!string.IsNullOrEmpty(prefix))
        {
            settings.UserPrefix = prefix;
        }

        var fileLoader = CreateFileLoader(settings);
        return fileLoader;
    }

    /// <summary>
    /// Public, so callers that already hold settings can skip the proxy fetch and resolve a loader
    /// directly.
    /// </summary>
    public IFileLoader CreateFileLoader(ImagesSettings imagesSettings)
    {
        var fileLoader = m_fileLoaderProvider.ResolveFileLoader(imagesSettings);
        return fileLoader;
    }

    public async Task<ImagesSettings> GetImagesSettingsAsync(DataSource dataSource, CancellationToken cancellationToken)
    {
        return await GetImagesSettingsAsync(dataSource, m_serviceConnectionConfig.UseAppServer, m_imagesConfig.AlternativeUploadService, cancellationToken)
           .ConfigureAwait(false);
    }

    /// <summary>
    /// The private overload takes the address before the flag, so the two values are passed in
    /// swapped order here.
    /// </summary>
    public async Task<ImagesSettings> GetImagesSettingsAsync(DataSource dataSource, bool useAppServer, string alternativeUploadService, CancellationToken cancellationToken)
    {
        var arguments = dataSource.CreateCommandArguments();
        return await GetImagesSettingsAsync(arguments, alternativeUploadService, useAppServer, cancellationToken)
           .ConfigureAwait(false);
    }

    public async Task<ImagesSettings> GetImagesSettingsAsync(CommandArguments arguments, bool useAppServer, string alternativeUploadService, CancellationToken cancellationToken)
    {
        // Passes a clone onward rather than the caller's own instance.
        arguments = (CommandArguments) arguments.Clone();
        return await GetImagesSettingsAsync(arguments, alternativeUploadService, useAppServer, cancellationToken)
           .ConfigureAwait(false);
    }

    private async Task<ImagesSettings> GetImagesSettingsAsync(CommandArguments arguments, string userServiceAddress, bool useAppServer, CancellationToken cancellationToken)
    {
        // The proxy calls GetSettingsAsync with the address, the app-server flag and the token,
        // and the settings are taken from the result's Value.
        var settings = await m_imagesListProxy.ExecuteAsync(a => a.GetSettingsAsync(userServiceAddress, useAppServer, cancellationToken), cancellationToken).ConfigureAwait(false);
        return settings.Value;
    }

    /// <summary>
    /// Success is true exactly when Error is null or empty. So the loader constructor always yields
    /// success, and FileLoader stays null when the error constructor is used.
    /// </summary>
    public class GetFileLoaderResult
    {
        public bool Success => string.IsNullOrEmpty(Error);

        public IFileLoader FileLoader { get; }

        public string Error { get; }

        public GetFileLoaderResult(string error)
        {
            Error = error;
        }

        public GetFileLoaderResult(IFileLoader fileLoader)
        {
            FileLoader = fileLoader;
        }
    }
}
