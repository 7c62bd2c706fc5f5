/*
 * Sends attachment transfers to the file loader the host registers, and reads the loader's
 * settings from the "ImagesSettings" configuration section. Every transfer first calls
 * GetLoaderAsync. That method resolves the loader, initializes it with settings that match its
 * storage type, and throws a SoftException when no loader is registered. A download reads the
 * file's info before opening a stream, so a file the storage does not have gives a pair of nulls.
 * Beyond the injected configuration and service provider, calls share no state.
 */
using Allabex.Core.Exceptions;
using Allabex.Images.FileLoader;
using Allabex.Images.FileLoader.Settings;
using Allabex.WCF.UploadService.Common;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;

namespace Allabex.Core.WebNext.Models.Providers.ImageListProviders;

/// <summary>
/// The attachment storage of the configuration's section "ImagesSettings", reached through the file
/// loader (<see cref="IFileLoader"/>) the host registers; without one, transfers are refused with a
/// user error.
/// </summary>
public class ImagesListProvider : IImagesListProvider
{
    public const string SECTION = "ImagesSettings";

    private readonly IConfiguration m_configuration;
    private readonly IServiceProvider m_serviceProvider;

    public ImagesListProvider(IConfiguration configuration, IServiceProvider serviceProvider)
    {
        m_configuration = configuration;
        m_serviceProvider = serviceProvider;
    }

    public Task<ImagesSettings> GetSettingsAsync(CancellationToken cancellationToken = default)
    {
        // A missing section gives default settings rather than null, so GetLoaderAsync always
        // passes the loader a settings object.
        return Task.FromResult(m_configuration.GetSection(SECTION).Get<ImagesSettings>() ?? new ImagesSettings());
    }

    public async Task<string> UploadStreamAsync(TransferFileInfo fileInfo, Stream fileStream, bool checkExtension, CancellationToken cancellationToken = default)
    {
        var loader = await GetLoaderAsync(cancellationToken).ConfigureAwait(false);
        return await loader.UploadFileStreamAsync(fileInfo, fileStream, checkExtension, cancellationToken: cancellationToken).ConfigureAwait(false);
    }

    public async Task<string> UploadFileAsync(string filePath, CancellationToken cancellationToken = default)
    {
        var loader = await GetLoaderAsync(cancellationToken).ConfigureAwait(false);
        return await loader.UploadAsync(filePath, cancellationToken).ConfigureAwait(false);
    }

    public async Task<Tuple<Stream, TransferFileInfo>> DownloadFileAsync(string relFilePath, bool isCalcCheckSum = false, bool supressError = false, CancellationToken cancellationToken = default)
    {
        try
        {
            var loader = await GetLoaderAsync(cancellationToken).ConfigureAwait(false);
            // The info is read first; if it is null, no stream is requested at all.
            var info = await loader.GetFileInfoAsync(relFilePath, isCalcCheckSum, cancellationToken).ConfigureAwait(false);
            // A file the storage does not have gives nothing, as the loaders' own downloads do.
            if (info == null)
                return Tuple.Create<Stream, TransferFileInfo>(null, null);
            var stream = await loader.DownloadStreamAsync(relFilePath, cancellationToken).ConfigureAwait(false);
            return Tuple.Create(stream, info);
        }
        catch (Exception) when (supressError)
        {
            // Because of the when filter, a failure without supressError propagates unchanged. For
            // an unconfigured storage that is the SoftException, which the host's error handler
            // answers with 400.
            return Tuple.Create<Stream, TransferFileInfo>(null, null);
        }
    }

    private async Task<IFileLoader> GetLoaderAsync(CancellationToken cancellationToken)
    {
        // The loader is resolved and initialized on every transfer, so each call reads the current
        // configuration.
        var loader = m_serviceProvider.GetService<IFileLoader>()
            ?? throw new SoftException("Хранилище файлов не настроено");
        // The gRPC storage takes only its own settings (with the schema and token of its calls).
        loader.Initialize(loader.StorageType == StorageTypes.Grpc
            ? m_configuration.GetSection(SECTION).Get<GrpcStorageImagesSettings>() ?? new GrpcStorageImagesSettings()
            : await GetSettingsAsync(cancellationToken).ConfigureAwait(false));
        return loader;
    }
}
